/*
 * Scroll directions; None, the zero value, means no scrolling.
 */
namespace Zaldaren.Timeline.View
{
    public enum ScrollDirection
    {
        None,
        Up,
        Down,
        Left,
        Right
    }
}
