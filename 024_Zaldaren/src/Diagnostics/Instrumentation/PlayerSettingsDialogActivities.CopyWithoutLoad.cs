/*
 * Binds player settings dialog activities to their event source; it adds no activity factories
 * beyond what the base class provides.
 */
namespace Zaldaren.Diagnostics.Instrumentation
{
    public sealed class PlayerSettingsDialogActivities : Activities<PlayerSettingsDialogEventSource>
    {
        public PlayerSettingsDialogActivities(PlayerSettingsDialogEventSource eventSource)
            : base(eventSource)
        {

        }
    }
}
