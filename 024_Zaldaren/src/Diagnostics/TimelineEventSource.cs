/*
 * Event source with one start/stop pair for timeline selection changes, ids 1 and 2.
 */
namespace Zaldaren.Diagnostics;

using System.Diagnostics.Tracing;

[EventSource(Name = "Zaldaren-360-Timeline")]
sealed class TimelineEventSource : EventSource, ITimelineEventSource
{
    const int TimelineSelectionChangeStartId = 1;
    [Event(TimelineSelectionChangeStartId, Level = EventLevel.Informational)]
    public void SelectionChangeStart()
    {
        // The start event carries no payload.
        WriteEvent(TimelineSelectionChangeStartId);
    }
    
    const int TimelineSelectionChangeStopId = 2;
    [Event(TimelineSelectionChangeStopId, Level = EventLevel.Informational)]
    public void SelectionChangeStop(int selectedCount)
    {
        // Only the stop event carries data, the number of selected items as an int.
        WriteEvent(TimelineSelectionChangeStopId, selectedCount);
    }
}
