/*
 * A settings section with no state of its own: it is never dirty or in error, and Load, Validate,
 * SaveAsync and Cancel do nothing beyond reporting success, so it never keeps the dialog from
 * saving.
 */
using System.Threading.Tasks;
using Zaldaren.UserSettings;
using Zaldaren.Resources.Properties;
namespace ElbeLia.Internal;

internal sealed class ResetPromptsSettingsSectionViewModel : NotifyPropertyChangedSource, ISettingsSectionViewModel
{
    public SettingsGroup Group => SettingsGroup.General;

    public string DisplayName => Resources.SettingsDialogPrompts;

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

    public Task<bool> SaveAsync()
    {
        return Task.FromResult(true);
    }

    public void Cancel()
    {
    }
}
