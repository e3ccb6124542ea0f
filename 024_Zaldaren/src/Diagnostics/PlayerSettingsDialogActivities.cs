/*
 * Wraps loading the player settings dialog in one activity: LoadStart is written at once and
 * LoadStop is passed uncalled to Create.
 */
namespace Zaldaren.Diagnostics
{
    internal sealed class PlayerSettingsDialogActivities : Activities<IPlayerSettingsDialogEventSource>, IPlayerSettingsDialogActivities
    {
        public PlayerSettingsDialogActivities(IPlayerSettingsDialogEventSource eventSource) : base(eventSource)
        {
        }

        public IActivity Load()
        {
            EventSource.LoadStart();
            return Create(ActivityType.PlayerSettingsDialogLoad, EventSource.LoadStop);
        }
    }
}
