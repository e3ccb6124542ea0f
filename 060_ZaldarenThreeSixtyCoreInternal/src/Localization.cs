/*
 * Holds localized strings for four languages, read from JSON arrays keyed by culture name, and
 * looks them up by culture. The per-culture lists become dictionaries lazily on first use. A
 * requested culture is matched through NeutralCulturesMatch. IsValid forces that build and reports
 * whether it succeeded.
 */
using Newtonsoft.Json;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using System;
using Zaldaren.Translation;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    /// <summary>
    /// Localized strings
    /// </summary>
    internal sealed class Localization : Zaldaren.ThreeSixty.Model.ILocalization
    {
        private const string EnglishUSCulture = "en-US";
        private const string FrenchFranceCulture = "fr-FR";
        private const string GermanGermanyCulture = "de-DE";
        private const string SpanishSpainCulture = "es-ES";
        private const string SpanishCulture = "es";

        /// <summary>
        /// Built once on first access. Lazy's default thread-safe mode also caches an exception
        /// from the factory, so a failed build fails the same way on every later access.
        /// </summary>
        private readonly Lazy<IDictionary<CultureInfo, IDictionary<string, string>>> localizations;

        public sealed class LocalizationPair
        {
            public string Name { get; set; }

            public string Value { get; set; }
        }

        [JsonProperty(PropertyName = EnglishUSCulture, Required = Required.Always)]
        public List<LocalizationPair> EnglishUS { get; set; }

        [JsonProperty(PropertyName = FrenchFranceCulture, Required = Required.Always)]
        public List<LocalizationPair> FrenchFrance { get; set; }

        [JsonProperty(PropertyName = GermanGermanyCulture, Required = Required.Always)]
        public List<LocalizationPair> GermanGermany { get; set; }

        [JsonProperty(PropertyName = SpanishSpainCulture, Required = Required.Always)]
        public List<LocalizationPair> SpanishSpain { get; set; }

        public bool IsValid
        {
            get
            {
                // Once the table has been built, it is known to be valid, and no rebuild is
                // attempted.
                if (localizations.IsValueCreated)
                {
                    return true;
                }
                // A duplicate or null Name within one culture's list makes ToDictionary throw
                // ArgumentException or its ArgumentNullException subtype, and either is reported
                // here as invalid.
                try
                {
                    return localizations.Value != null;
                }
                catch (ArgumentException)
                {
                    return false;
                }
            }
        }

        public Localization()
        {
            localizations = new Lazy<IDictionary<CultureInfo, IDictionary<string, string>>>(() =>
            {

                // The Spanish table is keyed by the neutral "es" rather than "es-ES", while the
                // other three use their specific culture names.
                return new Dictionary<CultureInfo, IDictionary<string, string>>
                {
                    {CultureInfoFactory.GetCultureInfo(EnglishUSCulture, true), EnglishUS.ToDictionary(pair => pair.Name, pair => pair.Value)},
                    {CultureInfoFactory.GetCultureInfo(FrenchFranceCulture, true), FrenchFrance.ToDictionary(pair => pair.Name, pair => pair.Value)},
                    {CultureInfoFactory.GetCultureInfo(GermanGermanyCulture, true), GermanGermany.ToDictionary(pair => pair.Name, pair => pair.Value)},
                    {CultureInfoFactory.GetCultureInfo(SpanishCulture, true), SpanishSpain.ToDictionary(pair => pair.Name, pair => pair.Value)}
                };

            });
        }

        public bool HasCulture(CultureInfo cultureInfo) => this.TryGetLocalizationDictionary(cultureInfo, out _);

        public bool HasLocalization(CultureInfo cultureInfo, string name) => this.TryGetLocalizationDictionary(cultureInfo, out var dict) && dict.ContainsKey(name);

        public string GetLocalization(CultureInfo cultureInfo, string name)
        {
            var dictionaryExists = this.TryGetLocalizationDictionary(cultureInfo, out var localizationDictionary);

            if (!dictionaryExists)
            {
                return null;
            }

            // An unknown name throws KeyNotFoundException here, so callers should check
            // HasLocalization first; an unknown culture returns null instead.
            return localizationDictionary[name];
        }

        private bool TryGetLocalizationDictionary(CultureInfo requestedCulture, out IDictionary<string, string> localizedValues)
        {
            // Libraries may not always track SpecificCultures -- they only have support for neutral cultures like en, de, fr
            // In order to help countless libraries in the IDictionary just do a neutral-sensitive match
            localizedValues = this.localizations.Value
                .FirstOrDefault(pair => pair.Key.NeutralCulturesMatch(requestedCulture)).Value;

            // When nothing matches, FirstOrDefault yields a default pair whose Value is null, so
            // null means no culture. When several keys match, whichever the enumeration yields
            // first wins.
            return localizedValues != null;
        }
    }
}
