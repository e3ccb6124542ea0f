using MessagePack;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Zaldaren.Translation
{
    /// <summary>
    /// Represents the supported languages.
    /// </summary>
    [MessagePackObject(true)]
    public sealed record MediaVideoSupportedLanguages
    {
        /// <summary>
        /// The language pair values.
        /// </summary>
        [JsonProperty("languagePairs")]
        public List<MediaVideoLanguagePair> LanguagePairs { get; init; }
    }
}
