/*
 * Immutable view model for one settings tab, holding its group, display name, icon, settings and
 * custom sections.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.UserSettings;
using Zaldaren.Wpf.Icons;

namespace ElbeLia
{
    public sealed class SettingsTabViewModel
    {
        public IconType IconType { get; }

        public SettingsGroup Group { get; }

        public string DisplayName { get; }

        public IReadOnlyList<ISettingViewModel> Settings { get; }

        public IReadOnlyList<ISettingsSectionViewModel> CustomSections { get; }

        public SettingsTabViewModel(SettingsGroup group, string displayName, IEnumerable<ISettingViewModel> settings, IEnumerable<ISettingsSectionViewModel> customSections, IconType iconType)
        {
            Group = group;
            DisplayName = displayName;
            // ToList snapshots both sequences, so later changes to the sources do not reach the
            // tab; a null sequence throws here.
            Settings = settings.ToList();
            CustomSections = customSections.ToList();
            IconType = iconType;
        }
    }
}
