/*
 * Looks up localized strings in this assembly's resources for one culture. Only names that are
 * values of the resource-keys class's public fields are accepted: GetLocalization throws for other
 * names and HasLocalization returns false. IsValid checks, via NeutralCulturesMatch, whether any
 * supported culture fits the given culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Resources;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Translation;
using Properties = Zaldaren.ContentLibrary.Resources.Properties;
using LocalResourceKeys = Zaldaren.ContentLibrary.Resources.ResourceKeys;

namespace Zaldaren.ContentLibrary.Core.Internal
{
    internal sealed class Localizer : ILocalizer
    {
        /// <summary>
        /// Built once by reflection over every public field. GetValue(null) expects static string
        /// fields, and keys compare ordinally, so case matters.
        /// </summary>
        private static readonly HashSet<string> LocalKeys = new HashSet<string>(typeof(LocalResourceKeys)
            .GetFields()
            .Select(field => (string)field.GetValue(null)), StringComparer.Ordinal);

        private static readonly ResourceManager ResourceManager = new ResourceManager(typeof(Properties.Resources).FullName, typeof(Properties.Resources).Assembly);

        private readonly CultureInfo cultureInfo;
        private readonly IEnumerable<CultureInfo> supportedCultures;

        public bool IsValid => supportedCultures.Any(supportedCulture => supportedCulture.NeutralCulturesMatch(cultureInfo));

        public Localizer(CultureInfo cultureInfo, IEnumerable<CultureInfo> supportedCultures)
        {
            this.cultureInfo = cultureInfo;
            this.supportedCultures = supportedCultures;
        }

        public bool HasLocalization(string name)
        {
            return LocalKeys.Contains(name);
        }

        public string GetLocalization(string name)
        {
            if (LocalKeys.Contains(name))
            {
                return GetLocalResourceString(name);
            }

            throw new ArgumentException(nameof(name));
        }

        private string GetLocalResourceString(string name)
        {
            // ResourceManager falls back through parent cultures to the neutral resources, and
            // returns null if no resource set has the name.
            return ResourceManager.GetString(name, cultureInfo);
        }
    }
}
