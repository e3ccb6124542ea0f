/*
 * A settings section for authoring tools that holds no settings. It is never dirty, never needs a
 * restart and never has errors. It always validates, and its save completes at once with true, so
 * loading and cancelling have nothing to do.
 */
using System.Threading.Tasks;
using Zaldaren.Resources.Properties;
using Zaldaren.UserSettings;

namespace ElbeLia.Internal;

internal sealed class AuthoringToolsSettingsSectionViewModel : global::NotifyPropertyChangedSource,
    ISettingsSectionViewModel
{
    public SettingsGroup Group => SettingsGroup.Authoring;
    public string DisplayName => Zaldaren.Resources.Properties.Resources.SettingsDialogAuthoringTools;
    public bool IsDirty => false;
    public bool RequiresRestart => false;
    public bool HasErrors => false;

    public void Load()
    {
    }

    public bool Validate()
    {
        return true;
    }

    /// <summary>
    /// Already completed, so a dialog awaiting it continues without delay.
    /// </summary>
    public Task<bool> SaveAsync()
    {
        return Task.FromResult(true);
    }

    public void Cancel()
    {
    }
}
