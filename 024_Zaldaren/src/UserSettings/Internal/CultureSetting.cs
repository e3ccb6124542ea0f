/*
 * Resolves the UI culture from either the options-based General:Culture setting or the legacy
 * CurrentUICulture entry in ISettings, returning a culture built from the supported list. Both
 * paths match a stored name against the supported cultures, treating bare "fr" and "de" as "fr-FR"
 * and "de-DE", and fall back to en-US when nothing matches. Writes go through the settings updater
 * when one is given, otherwise to the legacy entry.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Zaldaren.Configuration;
using JetBrains.Annotations;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Options;

namespace Zaldaren.UserSettings.Internal {
    internal sealed class CultureSetting : ICultureSetting {
        public const string CultureSettingName = "CurrentUICulture";
        public const string DefaultCultureName = "en-US";
        private const string CultureConfigurationPath = "General:Culture";
        private const string FrenchLanguageName = "fr";
        private const string FrenchResourceCultureName = "fr-FR";
        private const string GermanLanguageName = "de";
        private const string GermanResourceCultureName = "de-DE";

        private readonly ISettings _settings;
        private readonly IEnumerable<CultureInfo> _supportedCultures;
        private readonly IOptionsMonitor<GeneralSettings> _generalSettings;
        private readonly IConfiguration? _configuration;
        private readonly ISettingsUpdater? _settingsUpdater;

        public CultureInfo Culture {
            get {
                // The options path is taken only when a monitor was injected and the raw
                // configuration has a non-empty General:Culture; otherwise, or when the bound
                // culture has no name, the legacy entry is read.
                if (_generalSettings is not null && HasConfiguredCulture()) {
                    var cultureName = _generalSettings.CurrentValue.Culture?.Name;
                    if (!string.IsNullOrEmpty(cultureName)) {
                        // A name like "fr" or "fr-FR" matches a supported "fr"; an unknown name
                        // gives the default rather than falling back to the legacy entry. If two
                        // supported cultures match the same name, SingleOrDefault throws.
                        var configuredCulture = _supportedCultures.SingleOrDefault(culture => IsSupportedCultureName(culture, cultureName));
                        return configuredCulture != null
                                ? CreateResourceCultureInfo(configuredCulture)
                                : GetDefaultCulture();
                    }
                }

                if (!_settings.Exists(CultureSettingName)) {
                    return GetDefaultCulture();
                }

                return ConvertToSupportedCultureInfo(_settings.Read(CultureSettingName, DefaultCultureName).ToString());
            }
            set {
                // Setting the culture that Culture already resolves to does nothing, so no write
                // or update is made.
                if (Equals(value, Culture)) {
                    return;
                }

                if (_settingsUpdater is not null) {
                    // The current GeneralSettings is copied with only Culture replaced.
                    _settingsUpdater.UpdateSettings<GeneralSettings>(current => current with { Culture = value });
                    return;
                }

                // The legacy entry stores the resource name, so setting "de" writes "de-DE".
                _settings.Write(CultureSettingName, GetResourceCultureName(value.Name));
            }
        }
        public bool IsEnglish => IsCultureName(this.Culture.Name, DefaultCultureName);

        public CultureSetting(
            ISettings settings,
            IEnumerable<CultureInfo> supportedCultures,
            IOptionsMonitor<GeneralSettings>? generalSettings = null,
            IConfiguration? configuration = null,
            ISettingsUpdater? settingsUpdater = null) {
            _settings = settings;
            _supportedCultures = supportedCultures;
            // The monitor may still be null despite the null-forgiving operator; the getter checks
            // for that.
            _generalSettings = generalSettings!;
            _configuration = configuration;
            _settingsUpdater = settingsUpdater;
        }

        private bool HasConfiguredCulture() {
            return _configuration is not null && !string.IsNullOrEmpty(_configuration[CultureConfigurationPath]);
        }

        private CultureInfo GetDefaultCulture() {
            // Single throws unless exactly one supported culture matches en-US, directly or
            // through its resource name.
            return CreateResourceCultureInfo(_supportedCultures.Single(culture => IsSupportedCultureName(culture, DefaultCultureName)));
        }

        private CultureInfo ConvertToSupportedCultureInfo(string? cultureName) {
            var result = _supportedCultures.SingleOrDefault(culture => IsSupportedCultureName(culture, cultureName));
            if (result != null) {
                var resourceCulture = CreateResourceCultureInfo(result);
                // Normalises the stored legacy value: a stored "fr" resolves to fr-FR and "fr-FR"
                // is written back.
                if (!IsCultureName(cultureName, resourceCulture.Name)) {
                    _settings.Write(CultureSettingName, resourceCulture.Name);
                }

                return resourceCulture;
            }

            return GetDefaultCulture();
        }

        private static bool IsCultureName(string? cultureName, string? otherCultureName) {
            return string.Equals(cultureName, otherCultureName, System.StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsSupportedCultureName(CultureInfo supportedCulture, string? cultureName) {
            return IsCultureName(supportedCulture.Name, cultureName) || IsCultureName(GetResourceCultureName(supportedCulture.Name), cultureName);
        }

        private static CultureInfo CreateResourceCultureInfo(CultureInfo supportedCulture) {
            // Keeps the supported culture's UseUserOverride flag while switching to the resource
            // name.
            return new CultureInfo(GetResourceCultureName(supportedCulture.Name), supportedCulture.UseUserOverride);
        }

        /// <summary>
        /// Only the bare "fr" and "de" names are expanded, case-insensitively; any other name,
        /// including null, is returned unchanged.
        /// </summary>
        private static string GetResourceCultureName(string? cultureName) {
            if (IsCultureName(cultureName, FrenchLanguageName)) {
                return FrenchResourceCultureName;
            }

            if (IsCultureName(cultureName, GermanLanguageName)) {
                return GermanResourceCultureName;
            }

            return cultureName!;
        }
    }
}
