/*
 * Moves only the end time, bounded by the next caption's start and by a minimum duration measured
 * from the start the caption had when the drag began.
 */
using Zaldaren.ClosedCaptionsEditor.ViewModel;
using System;

namespace Zaldaren.ClosedCaptionsEditor.TimelineDragging;

/// <summary>
/// Dragger for extending/shortening a caption by dragging its right edge
/// </summary>
internal sealed class RightEdgeDragger : TimelineDraggerBase
{
    /// <summary>
    /// The playhead sits AdjacentCaptionEpsilon before the end rather than on it, which keeps it
    /// inside the caption being dragged.
    /// </summary>
    public override TimeSpan PlayheadPosition => Caption.EndTime.Subtract(TimelineData.AdjacentCaptionEpsilon);

    public RightEdgeDragger(ITimelineData timeline, ITimelineView timelineView, Caption caption,
                            System.Windows.Point? mousePosition) :
        base(timeline, timelineView, caption, mousePosition)
    {

    }

    public override void DragTo(TimeSpan newEndTime)
    {
        newEndTime = ConstrainEndTimeToNextCaptionStartTime(newEndTime);
        // This runs after the next-caption clamp, so the minimum duration wins: with a start of 3
        // s, a 1 s minimum and a target end of 3.4 s, the end becomes 4 s.
        newEndTime = ConstrainEndTimeToMinimumDuration(newEndTime);
        draggingCaption.EndTime = newEndTime;
    }

    protected override void AdjustCaption(TimeSpan mouseDifference)
    {
        var targetEndTime = initialEndTime + mouseDifference;
        DragTo(targetEndTime);
    }

    private TimeSpan ConstrainEndTimeToMinimumDuration(TimeSpan newEndTime)
    {
        if ((newEndTime - initialStartTime) < timeline.MinimumCaptionDuration)
        {
            newEndTime = initialStartTime + timeline.MinimumCaptionDuration;
        }
        return newEndTime;
    }
}
