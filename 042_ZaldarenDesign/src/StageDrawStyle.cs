/*
 * Stage drawing styles: drop, segments, freeform, or scribble.
 */
namespace Zaldaren.Design;

public enum StageDrawStyle
{
    Drop,
    Segments,
    Freeform,
    Scribble
}
