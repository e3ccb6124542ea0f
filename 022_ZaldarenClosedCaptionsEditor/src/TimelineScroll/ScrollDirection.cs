/*
 * Timeline scroll direction, where None means no scrolling.
 */
namespace Zaldaren.ClosedCaptionsEditor.TimelineScroll;

internal enum ScrollDirection
{
    None,

    Left,

    Right
}
