/*
 * Writes the publish dialog's payload-free load start and stop events, IDs 1 and 2, and builds the
 * PublishDialogActivities whose Load factory calls them in pairs. IDs only need to be unique
 * within this provider, so other sources here reuse 1 and 2.
 */
using System.Diagnostics.Tracing;

namespace Zaldaren.Diagnostics.Instrumentation
{
    [EventSource(Name = "Zaldaren-360-PublishDialog")]
    public sealed class PublishDialogEventSource : EventSourceWithActivities<PublishDialogActivities>
    {
        private const int PublishDialogLoadStartId = 1;
        private const int PublishDialogLoadStopId = 2;

        [Event(PublishDialogLoadStartId, Level = EventLevel.Informational)]
        public void LoadStart()
        {
            WriteEvent(PublishDialogLoadStartId);
        }

        [Event(PublishDialogLoadStopId, Level = EventLevel.Informational)]
        public void LoadStop()
        {
            WriteEvent(PublishDialogLoadStopId);
        }

        protected override PublishDialogActivities CreateActivitiesInstance()
        {
            return new PublishDialogActivities(this);
        }
    }
}
