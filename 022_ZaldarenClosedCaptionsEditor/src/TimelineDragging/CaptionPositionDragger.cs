/*
 * Moves a whole caption in time, keeping the duration it had when the drag began and clamping it
 * between its neighbours; the playhead follows the start time.
 */
using Zaldaren.ClosedCaptionsEditor.ViewModel;
using System;

namespace Zaldaren.ClosedCaptionsEditor.TimelineDragging;

internal sealed class CaptionPositionDragger : TimelineDraggerBase
{
    public override TimeSpan PlayheadPosition => Caption.StartTime;

    public CaptionPositionDragger(ITimelineData timeline, ITimelineView timelineView, Caption caption,
                                  System.Windows.Point? mousePosition) :
        base(timeline, timelineView, caption, mousePosition)
    {
    }

    /// <summary>
    /// The offset is added to the start captured when the drag began, so each mouse move positions
    /// the caption relative to that origin rather than accumulating.
    /// </summary>
    protected override void AdjustCaption(TimeSpan mouseDifference)
    {
        var targetStartTime = initialStartTime + mouseDifference;
        DragTo(targetStartTime);
    }

    public override void DragTo(TimeSpan newStartTime)
    {
        var newEndTime = newStartTime + initialDuration;

        var constrainedStart = ConstrainStartTimeToPreviousCaptionEndTime(newStartTime);
        if (constrainedStart != newStartTime)
        {
            newStartTime = constrainedStart;
            newEndTime = newStartTime + initialDuration;
        }

        // The next-caption clamp runs last and shifts the start back to keep the duration, so it
        // decides the final position; e.g. with a duration of 2 s, a target start of 9 s and a
        // constrained end of 10 s, the start becomes 8 s.
        var constrainedEnd = ConstrainEndTimeToNextCaptionStartTime(newEndTime);
        if (constrainedEnd != newEndTime)
        {
            newEndTime = constrainedEnd;
            newStartTime = newEndTime - initialDuration;
        }

        draggingCaption.StartTime = newStartTime;
        draggingCaption.EndTime = newEndTime;
    }
}
