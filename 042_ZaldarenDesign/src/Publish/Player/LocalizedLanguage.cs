/*
 * Serializes to a JSON object with "langCode" and "strings". The strings are written by the custom
 * converter as one object mapping each id to its text, for example {"title":"Intro"}.
 */
using Newtonsoft.Json;
using JsonConverter = Newtonsoft.Json.JsonConverter;
using JsonConverterAttribute = Newtonsoft.Json.JsonConverterAttribute;
using System.Collections.Generic;

namespace Zaldaren.Design.Publish.Player
{
    public sealed class LocalizedLanguage
    {
        [JsonProperty(PropertyName = "langCode")]
        public string LanguageCode { get; set; } = string.Empty;

        [JsonProperty(PropertyName = "strings")]
        [JsonConverter(typeof(LocalizedLanguageStringsJsonConverter))]
        public List<LocalizedLanguageString> Strings { get; set; } = new List<LocalizedLanguageString>();

        public LocalizedLanguage(string languageCode, params LocalizedLanguageString[] strings)
        {
            LanguageCode = languageCode;
            // The given strings are appended in the order passed; passing none leaves the list
            // empty.
            Strings.AddRange(strings);
        }
    }
}
