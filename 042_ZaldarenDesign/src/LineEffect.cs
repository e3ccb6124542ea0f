/*
 * Line effects; None is the only member.
 */
namespace Zaldaren.Design;

public enum LineEffect
{
    None
}
