using Zaldaren.Configuration;

namespace Zaldaren.UserSettings.PropertyWrappers
{
    /// <summary>
    /// A setting stored as text in the legacy registry settings: read through the parser (the
    /// default when the value is missing or does not parse), written as its ToString text.
    /// </summary>
    internal sealed class RegistryBackedStringSettingProperty<TProperty, TLegacySettings> : ISettingProperty<TProperty>
        where TLegacySettings : IReadOnlySettings
    {
        private readonly TLegacySettings registrySettings;
        private readonly string registryKey;
        private readonly PreferredRegistry preferredRegistry;
        private readonly SettingProperty.LegacyRegistryTryParser<TProperty> legacyTryParser;
        private readonly TProperty defaultValue;

        internal RegistryBackedStringSettingProperty(
            TLegacySettings registrySettings,
            string registryKey,
            PreferredRegistry preferredRegistry,
            SettingProperty.LegacyRegistryTryParser<TProperty> legacyTryParser,
            TProperty defaultValue)
        {
            this.registrySettings = registrySettings;
            this.registryKey = registryKey;
            this.preferredRegistry = preferredRegistry;
            this.legacyTryParser = legacyTryParser;
            this.defaultValue = defaultValue;
        }

        public TProperty Value
        {
            get
            {
                var stored = registrySettings.Read(registryKey, null, preferredRegistry)?.ToString();
                return stored != null && legacyTryParser(stored, out var value) ? value : defaultValue;
            }
            set
            {
                // Only writable settings can be changed; read-only ones keep their stored value.
                if (registrySettings is ISettings settings)
                {
                    settings.Write(registryKey, value?.ToString());
                }
            }
        }
    }
}
