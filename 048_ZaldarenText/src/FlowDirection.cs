/*
 * Enumerates the two text flow directions, left-to-right and right-to-left.
 */
namespace Zaldaren.Text
{
    public enum FlowDirection
    {
        LeftToRight,
        RightToLeft,
    }
}
