/*
 * Creates an activity scope around loading the player settings dialog.
 */
namespace Zaldaren.Diagnostics
{
    public interface IPlayerSettingsDialogActivities
    {
        IActivity Load();
    }
}
