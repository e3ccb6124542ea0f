using System;
using System.Diagnostics.Tracing;

namespace Zaldaren.Diagnostics.Instrumentation
{
    public sealed class TimelineActivities : Activities<TimelineEventSource>
    {
        public TimelineActivities(TimelineEventSource eventSource) : base(eventSource)
        {
        }

        /// <summary>
        /// The selected count is read when the stop event is written, so it is the count after the
        /// change.
        /// </summary>
        public IActivity SelectionChange<TState>(TState state, Func<TState, int> selectedCountFunc)
        {
            return Create(
                (state, selectedCountFunc),
                (eventSource, _) => eventSource.SelectionChangeStart(),
                (eventSource, value) => eventSource.SelectionChangeStop(value.selectedCountFunc(value.state)));
        }
    }

    [EventSource(Name = "Zaldaren-360-Timeline")]
    public sealed class TimelineEventSource : EventSourceWithActivities<TimelineActivities>
    {
        private const int SelectionChangeStartId = 1;

        [Event(SelectionChangeStartId, Level = EventLevel.Informational)]
        public void SelectionChangeStart()
        {
            WriteEvent(SelectionChangeStartId);
        }

        private const int SelectionChangeStopId = 2;

        [Event(SelectionChangeStopId, Level = EventLevel.Informational)]
        public void SelectionChangeStop(int selectedCount)
        {
            WriteEvent(SelectionChangeStopId, selectedCount);
        }

        protected override TimelineActivities CreateActivitiesInstance()
        {
            return new TimelineActivities(this);
        }
    }
}
