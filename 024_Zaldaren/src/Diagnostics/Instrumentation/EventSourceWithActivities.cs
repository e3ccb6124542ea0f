/*
 * On the first read of Activities, creates the companion activities object through the subclass
 * factory, then reuses that cached instance.
 */
using System.Diagnostics.Tracing;

namespace Zaldaren.Diagnostics.Instrumentation
{
    public abstract class EventSourceWithActivities<TActivities> : EventSource
    {
        private TActivities activities;

        protected abstract TActivities CreateActivitiesInstance();

        public TActivities Activities => activities ?? (activities = CreateActivitiesInstance());
    }
}
