/*
 * Publishes an informational start and stop pair, with no payload, around loading the player
 * settings dialog.
 */
using System.Diagnostics.Tracing;

namespace Zaldaren.Diagnostics
{
    [EventSource(Name = "Zaldaren-360-PlayerSettingsDialog")]
    internal sealed class PlayerSettingsDialogEventSource
        : EventSource, IPlayerSettingsDialogEventSource
    {
        /// <summary>
        /// The ids match their Event attributes, and the Start and Stop name endings let
        /// EventSource treat the pair as one activity.
        /// </summary>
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
    }
}
