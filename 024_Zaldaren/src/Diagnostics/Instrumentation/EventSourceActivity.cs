/*
 * Ties an activity's stop to an event source. The base Activity receives the stack trace and
 * names, and InvokeStop runs the stored stop delegate against the stored source, for example to
 * write its Stop event.
 */
using System;
using System.Diagnostics.Tracing;

namespace Zaldaren.Diagnostics.Instrumentation
{
    internal class EventSourceActivity<TEventSource> : Activity where TEventSource : EventSource
    {
        private readonly TEventSource eventSource;
        private readonly Action<TEventSource> stopAction;

        public EventSourceActivity(
            string stackTrace,
            TEventSource eventSource,
            Action<TEventSource> stopAction,
            string activityClassName,
            string activityName) :
            base (stackTrace, activityClassName, activityName)
        {
            this.eventSource = eventSource;
            this.stopAction = stopAction;
        }

        protected override void InvokeStop()
        {
            stopAction(eventSource);
        }
    }
}
