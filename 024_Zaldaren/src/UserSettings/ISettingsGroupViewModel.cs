/*
 * Declares a settings-group view model listing its setting view models, with Reload and a
 * SaveAsync taking an optional persistence.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Zaldaren.UserSettings;

public interface ISettingsGroupViewModel
{
    SettingsGroup Group { get; }
    string SectionPath { get; }
    string DisplayName { get; }
    string Tooltip { get; }
    IReadOnlyList<ISettingViewModel> Settings { get; }
    void Reload();
    Task SaveAsync(ISettingsPersistence? settingsPersistence);
}
