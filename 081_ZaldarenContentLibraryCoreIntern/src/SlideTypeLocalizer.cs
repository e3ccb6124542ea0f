/*
 * Localizes slide type names from resources in SlideTypeKeys' assembly, accepting only names that
 * normalize to the value of one of SlideTypeKeys' public fields.
 */
using Zaldaren.ContentLibrary.Resources;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Translation;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text.RegularExpressions;

namespace Zaldaren.ContentLibrary.Core.Internal
{
    internal sealed class SlideTypeLocalizer : ILocalizer
    {
        private static readonly HashSet<string> LocalKeys;
        private static readonly ResourceManager ResourceManager;

        private readonly CultureInfo cultureInfo;
        private readonly IEnumerable<CultureInfo> supportedCultures;

        public bool IsValid
        {
            // Valid when at least one supported culture satisfies NeutralCulturesMatch with the
            // configured culture; an empty list gives false.
            get { return supportedCultures.Any(supportedCulture => supportedCulture.NeutralCulturesMatch(cultureInfo)); }
        }

        static SlideTypeLocalizer()
        {
            ResourceManager = new ResourceManager("Zaldaren.ContentLibrary.Resources.Properties.SlideTypes", typeof(SlideTypeKeys).Assembly)
            {
                IgnoreCase = true
            };
            // The key set is built from the values of SlideTypeKeys' public fields and compared
            // ordinally, even though the ResourceManager itself looks keys up case-insensitively.
            LocalKeys = new HashSet<string>(typeof(SlideTypeKeys).GetFields().Select(field => (string)field.GetValue(null)), System.StringComparer.Ordinal);
        }

        public SlideTypeLocalizer(CultureInfo cultureInfo, IEnumerable<CultureInfo> supportedCultures)
        {
            this.cultureInfo = cultureInfo;
            this.supportedCultures = supportedCultures;
        }

        public bool HasLocalization(string name)
        {
            return LocalKeys.Contains(ToKey(name));
        }

        public string GetLocalization(string name)
        {
            var key = ToKey(name);
            if (LocalKeys.Contains(key))
            {
                return ResourceManager.GetString(key, cultureInfo);
            }
            // A name whose key is not in the set throws rather than being returned unchanged.
            throw new System.ArgumentException(nameof(name));
        }

        private static string ToKey(string name)
        {
            // Strips whitespace and parentheses, so "Title (Large)" becomes "TitleLarge".
            return Regex.Replace(name, @"(\s|\(|\))", string.Empty);
        }
    }
}
