/*
 * Reports the timeline's scroll direction and whether the left button is held.
 */
namespace Zaldaren.ClosedCaptionsEditor.TimelineScroll;

internal interface IScrollState
{
    ScrollDirection ScrollDirection { get; }

    bool IsLeftButtonDown { get; }
}
