/*
 * Converts caption timing into timeline widths through the view's time-to-position mapping.
 */
using Zaldaren.ClosedCaptions;
using Zaldaren.ClosedCaptionsEditor.ViewModel;
using System;

namespace Zaldaren.ClosedCaptionsEditor;

public sealed class CaptionPositionCalculator
{
    private readonly TimelineData timelineData;

    private readonly TimelineView timelineView;

    public CaptionPositionCalculator(TimelineData timelineData, TimelineView timelineView)
    {
        this.timelineData = timelineData;
        this.timelineView = timelineView;
    }

    public double? CalculateLeftMarginWidth(ICaptionCue caption)
    {
        // A null caption gives a width of zero, not null.
        if (caption is null)
        {
            return 0.0;
        }
        // The margin runs from the end of the preceding caption, or from zero when there is none,
        // to this caption's start; a previous end of 3 s and a start of 5 s give the position for
        // 2 s.
        var timeSpan = timelineData.GetPreviousCaption(caption.StartTime)?.EndTime ?? TimeSpan.Zero;
        var value = caption.StartTime - timeSpan;
        return timelineView.TimeToPosition(value);
    }

    public double? CalculateMarkerWidth(Caption caption)
    {
        if (caption == null)
        {
            return 0.0;
        }
        return timelineView.TimeToPosition(caption.MarkerDuration);
    }
}
