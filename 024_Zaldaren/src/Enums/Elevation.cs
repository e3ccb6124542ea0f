/*
 * Text baseline position: Normal is 0, then Superscript and Subscript.
 */
namespace Zaldaren.Enums;

public enum Elevation
{
    Normal,
    Superscript,
    Subscript
}
