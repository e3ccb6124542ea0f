/*
 * Combines several localizers into one, where the first localizer that reports a key supplies its
 * text. The first constructor builds a fixed list of three in order: the plain, web and slide-type
 * localizers. This order sets the precedence between them.
 */
using Zaldaren.Diagnostics;
using Zaldaren.ThreeSixty.Model;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Zaldaren.ContentLibrary.Core.Internal
{
    internal sealed class ConsolidatedLocalizer : ILocalizer
    {
        private readonly List<ILocalizer> localizers;
        /// <summary>
        /// All needs every inner localizer to be valid. An empty list, which the second constructor
        /// allows, counts as valid.
        /// </summary>
        public bool IsValid => localizers.All((localizer) => localizer.IsValid);

        public ConsolidatedLocalizer(CultureInfo cultureInfo, IEnumerable<CultureInfo> supportedCultures, IPackageManifestDataProvider packageManifestDataProvider)
        {
            localizers = new List<ILocalizer>(3){ new Localizer(cultureInfo, supportedCultures), new WebLocalizer(cultureInfo, supportedCultures, packageManifestDataProvider), new SlideTypeLocalizer(cultureInfo, supportedCultures) };
        }

        public ConsolidatedLocalizer(IEnumerable<ILocalizer> localizers)
        {
            this.localizers = localizers.ToList();
        }

        public bool HasLocalization(string name) => localizers.Any((localizer) => localizer.HasLocalization(name));

        public string GetLocalization(string name)
        {
            // Only the first localizer reporting HasLocalization is asked for text. If it returns
            // null or empty, no later localizer is consulted.
            string localization = localizers.Where((localizer) => localizer.HasLocalization(name)).Select((localizer) => localizer.GetLocalization(name)).FirstOrDefault();
            if (!string.IsNullOrEmpty(localization)) return localization;
            Loggers.ContentLibrary.LogError("ConsolidatedLocalizer.GetLocalization, localization not found. Key: {LocalizationKey}", name);
            // A missing key, for example "Foo", is logged and "Foo" itself is returned, so callers
            // never get null.
            return name;
        }
    }
}
