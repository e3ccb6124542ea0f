using System;
using System.Runtime.CompilerServices;
using Zaldaren.Configuration;

namespace Zaldaren.Diagnostics.Instrumentation
{
    /// <summary>
    /// Base for the typed activity factories: each Create writes the start event now and returns an
    /// activity that writes the stop event when it is disposed or its deferral is stopped. While the
    /// source is disabled nothing is written and a no-op activity is returned.
    /// </summary>
    public abstract class Activities<TEventSource> where TEventSource : EventSource
    {
        private readonly TEventSource eventSource;

        protected Activities(TEventSource eventSource)
        {
            this.eventSource = eventSource;
        }

        /// <summary>
        /// Tracked activities carry the creation stack trace and report stop errors and activities
        /// that were never disposed.
        /// </summary>
        private static bool Tracked => Features.ReportActivityStopErrors.IsAvailable();

        protected IActivity Create(
            Action<TEventSource> startAction,
            Action<TEventSource> stopAction,
            [CallerMemberName] string activityName = null)
        {
            if (!eventSource.IsEnabled())
            {
                return NoOpActivity.Instance;
            }

            startAction(eventSource);
            string className = GetType().Name;
            return Tracked
                ? new TrackedEventSourceActivity<TEventSource>(Environment.StackTrace, eventSource, stopAction, className, activityName)
                : new EventSourceActivity<TEventSource>(null, eventSource, stopAction, className, activityName);
        }

        protected IActivity Create<TState>(
            TState state,
            Action<TEventSource, TState> startAction,
            Action<TEventSource, TState> stopAction,
            [CallerMemberName] string activityName = null)
        {
            if (!eventSource.IsEnabled())
            {
                return NoOpActivity.Instance;
            }

            startAction(eventSource, state);
            string className = GetType().Name;
            return Tracked
                ? new TrackedStatefulEventSourceActivity<TEventSource, TState>(Environment.StackTrace, eventSource, state, stopAction, className, activityName)
                : new StatefulEventSourceActivity<TEventSource, TState>(null, eventSource, state, stopAction, className, activityName);
        }
    }
}
