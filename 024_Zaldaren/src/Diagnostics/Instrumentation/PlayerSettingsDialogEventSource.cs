/*
 * Writes the player settings dialog's load start and stop events under a named EventSource
 * provider, and supplies the activities object that the base class pairs with it. Neither event
 * carries a payload. IDs 1 and 2 each appear both in the Event attribute and in WriteEvent, and
 * the two must stay equal.
 */
using System.Diagnostics.Tracing;

namespace Zaldaren.Diagnostics.Instrumentation
{
    [EventSource(Name = "Zaldaren-360-PlayerSettingsDialog")]
    public sealed class PlayerSettingsDialogEventSource : EventSourceWithActivities<PlayerSettingsDialogActivities>
    {
        private const int PlayerSettingsDialogLoadStartId = 1;
        private const int PlayerSettingsDialogLoadStopId = 2;

        [Event(PlayerSettingsDialogLoadStartId, Level = EventLevel.Informational)]
        public void LoadStart()
        {
            WriteEvent(PlayerSettingsDialogLoadStartId);
        }

        [Event(PlayerSettingsDialogLoadStopId, Level = EventLevel.Informational)]
        public void LoadStop()
        {
            WriteEvent(PlayerSettingsDialogLoadStopId);
        }

        protected override PlayerSettingsDialogActivities CreateActivitiesInstance()
        {
            return new PlayerSettingsDialogActivities(this);
        }
    }
}
