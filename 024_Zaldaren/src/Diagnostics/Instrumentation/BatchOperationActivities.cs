/*
 * Brackets a batch operation with paired OperationStart and OperationStop events, whose Start/Stop
 * name suffixes let EventSource treat them as one activity. BatchOperation packs its arguments
 * into one tuple handed to Create, and both delegates read from that tuple rather than capturing
 * locals.
 */
using System;
using System.Diagnostics.Tracing;

namespace Zaldaren.Diagnostics.Instrumentation
{
    public sealed class BatchOperationActivities : Activities<BatchOperationEventSource>
    {
        public BatchOperationActivities(BatchOperationEventSource eventSource) : base(eventSource)
        {
        }

        public IActivity BatchOperation<TState>(
            TState state,
            string caller,
            Func<TState, string> nameFunc,
            Func<TState, string> canRaiseEventsFunc)
        {
            // nameFunc and canRaiseEventsFunc run again at stop, so a state whose name changes
            // from "A" to "B" in between logs "A" at start and "B" at stop.
            var value = (state, caller, nameFunc, canRaiseEventsFunc);

            return Create(
                value,
                (eventSource, value) => eventSource.OperationStart(
                    value.nameFunc(value.state), 
                    value.canRaiseEventsFunc(value.state),
                    value.caller),
                (eventSource, value) => eventSource.OperationStop(
                    value.nameFunc(value.state),
                    value.canRaiseEventsFunc(value.state)),
                nameof(BatchOperation));
        }
    }

    [EventSource(Name = "Zaldaren-360-BatchOperation")]
    public sealed class BatchOperationEventSource : EventSourceWithActivities<BatchOperationActivities>
    {
        private const int OperationStartId = 1;

        /// <summary>
        /// Recursive lets a batch operation start while another is still active, so operations can
        /// nest.
        /// </summary>
        [Event(
            OperationStartId,
            Level = EventLevel.Informational,
            ActivityOptions = EventActivityOptions.Recursive)]
        public void OperationStart(string name, string canRaiseEvents, string caller)
        {
            WriteEvent(OperationStartId, name, canRaiseEvents, caller);
        }

        private const int OperationStopId = 2;

        [Event(
            OperationStopId,
            Level = EventLevel.Informational,
            ActivityOptions = EventActivityOptions.Recursive)]
        public void OperationStop(string name, string canRaiseEvents)
        {
            WriteEvent(OperationStopId, name, canRaiseEvents);
        }

        protected override BatchOperationActivities CreateActivitiesInstance()
        {
            return new BatchOperationActivities(this);
        }
    }
}
