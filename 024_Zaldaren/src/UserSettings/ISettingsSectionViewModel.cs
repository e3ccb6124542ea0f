/*
 * Declares a settings section view model with dirty, restart and error state, plus Load, Validate,
 * SaveAsync and Cancel.
 */
using System.ComponentModel;
using System.Threading.Tasks;

namespace Zaldaren.UserSettings;

public interface ISettingsSectionViewModel : INotifyPropertyChanged
{
    SettingsGroup Group { get; }
    string DisplayName { get; }
    bool IsDirty { get; }
    bool RequiresRestart { get; }
    bool HasErrors { get; }

    void Load();
    bool Validate();
    Task<bool> SaveAsync();
    void Cancel();
}
