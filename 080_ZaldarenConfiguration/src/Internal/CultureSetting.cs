/*
 * Stores the UI culture name in an ISettings store and resolves it against the supplied supported
 * cultures. When no name is stored, the en-US entry is returned. When the stored name is not
 * supported, en-US is written back through the Culture setter, so later reads find a supported
 * name.
 */
using System.Globalization;
using System.Collections.Generic;
using System;
using System.Linq;

namespace Zaldaren.Configuration.Internal
{
    internal sealed class CultureSetting : ICultureSetting
    {
        public const string CultureSettingName = "CurrentUICulture";
        public const string DefaultCultureName = "en-US";

        private readonly ISettings settings;
        private readonly IEnumerable<CultureInfo> supportedCultures;

        public CultureInfo Culture
        {
            get
            {
                if (!settings.Exists(CultureSettingName))
                {
                    // Single throws unless the supported set holds exactly one en-US entry.
                    return supportedCultures.Single(culture => culture.Name == DefaultCultureName);
                }

                return ConvertToSupportedCultureInfo(settings.Read(CultureSettingName, DefaultCultureName, PreferredRegistry.CurrentUser).ToString());
            }

            set => settings.Write(CultureSettingName, value.Name);
        }

        /// <summary>
        /// Reading Culture here can write to settings if the stored name is unsupported.
        /// </summary>
        public bool IsEnglish => Culture.Name.Equals(DefaultCultureName, StringComparison.InvariantCulture);

        public CultureSetting(ISettings settings, IEnumerable<CultureInfo> supportedCultures)
        {
            this.settings = settings;
            this.supportedCultures = supportedCultures;
        }

        private CultureInfo ConvertToSupportedCultureInfo(string cultureName)
        {
            // SingleOrDefault returns null for an unknown name but throws if two supported
            // cultures share it.
            var supportedCulture = supportedCultures.SingleOrDefault(culture => culture.Name == cultureName);
            if (supportedCulture != null)
            {
                return supportedCulture;
            }

            var culture = supportedCultures.Single(culture => culture.Name == DefaultCultureName);
            // Overwrites the unsupported stored name.
            Culture = culture;
            return culture;
        }
    }
}
