using Microsoft.Extensions.Options;

namespace Zaldaren.UserSettings.PropertyWrappers
{
    /// <summary>
    /// A setting moved from a legacy store to a settings section: reads come from the section, and
    /// writes go to the section through the updater and to the legacy property too, so programs
    /// still reading the legacy store see the change.
    /// </summary>
    internal sealed class ModernizedSettingProperty<TProperty, TSettings> : ISettingProperty<TProperty>
        where TSettings : class, new()
    {
        private readonly ISettingProperty<TProperty> legacyProperty;
        private readonly IOptionsMonitor<TSettings> settingsMonitor;
        private readonly SettingProperty.ValueGetter<TProperty, TSettings> valueGetter;
        private readonly ISettingsUpdater settingsUpdater;
        private readonly SettingProperty.ValueSetter<TProperty, TSettings> valueSetter;

        internal ModernizedSettingProperty(
            ISettingProperty<TProperty> legacyProperty,
            IOptionsMonitor<TSettings> settingsMonitor,
            SettingProperty.ValueGetter<TProperty, TSettings> valueGetter,
            ISettingsUpdater settingsUpdater,
            SettingProperty.ValueSetter<TProperty, TSettings> valueSetter)
        {
            this.legacyProperty = legacyProperty;
            this.settingsMonitor = settingsMonitor;
            this.valueGetter = valueGetter;
            this.settingsUpdater = settingsUpdater;
            this.valueSetter = valueSetter;
        }

        public TProperty Value
        {
            // Without the settings infrastructure, or without an updater to write the section, the
            // legacy store is where the value is kept.
            get => settingsMonitor == null || settingsUpdater == null ? legacyProperty.Value : valueGetter(settingsMonitor.CurrentValue);
            set
            {
                if (settingsMonitor != null && settingsUpdater != null)
                {
                    settingsUpdater.UpdateSettings<TSettings>(current => valueSetter(current, value));
                }

                legacyProperty.Value = value;
            }
        }
    }
}
