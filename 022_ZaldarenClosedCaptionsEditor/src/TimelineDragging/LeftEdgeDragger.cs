/*
 * Drags only a caption's start time, leaving its end alone, and keeps the playhead on the start.
 */
using Zaldaren.ClosedCaptionsEditor.ViewModel;
using System;

namespace Zaldaren.ClosedCaptionsEditor.TimelineDragging;

internal sealed class LeftEdgeDragger : TimelineDraggerBase
{
    public override TimeSpan PlayheadPosition => Caption.StartTime;

    public LeftEdgeDragger(ITimelineData timeline, ITimelineView timelineView, Caption caption,
                           System.Windows.Point? mousePosition) :
        base(timeline, timelineView, caption, mousePosition)
    {
    }

    public override void DragTo(TimeSpan newStartTime)
    {
        newStartTime = ConstrainStartTimeToPreviousCaptionEndTime(newStartTime);
        // This runs after the previous-caption clamp, so the minimum duration wins: with an
        // initial end of 5 s and a 1 s minimum, a target of 4.5 s becomes 4 s.
        newStartTime = ConstrainStartTimeToMinimumDuration(newStartTime);

        draggingCaption.StartTime = newStartTime;
    }

    protected override void AdjustCaption(TimeSpan mouseDifference)
    {
        var targetStartTime = initialStartTime + mouseDifference;
        DragTo(targetStartTime);
    }

    private TimeSpan ConstrainStartTimeToMinimumDuration(TimeSpan newStartTime)
    {
        if ((initialEndTime - newStartTime) < timeline.MinimumCaptionDuration)
        {
            newStartTime = initialEndTime - timeline.MinimumCaptionDuration;
        }
        return newStartTime;
    }
}
