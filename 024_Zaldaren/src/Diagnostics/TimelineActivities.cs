/*
 * Builds the activity for a timeline selection change. It writes the start event and gives Create
 * the stop method and the callback for its count.
 */
namespace Zaldaren.Diagnostics;

using System;

sealed class TimelineActivities : Activities<ITimelineEventSource>, ITimelineActivities
{
    // constructors
    public TimelineActivities(ITimelineEventSource timelineEventSource) : base(timelineEventSource)
    {
    }

    // methods
    public IActivity SelectionChange(Func<int> stopMethodArgsFunc)
    {
        EventSource.SelectionChangeStart();
        // stopMethodArgsFunc returns the int that SelectionChangeStop takes as the selected count.
        return Create(ActivityType.TimelineSelectionChange, EventSource.SelectionChangeStop, stopMethodArgsFunc);
    }
}
