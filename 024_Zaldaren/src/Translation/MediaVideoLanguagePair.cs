using MessagePack;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Zaldaren.Translation
{
    /// <summary>
    /// Represents the supported language pair.
    /// </summary>
    [MessagePackObject(true)]
    public sealed record MediaVideoLanguagePair
    {
        /// <summary>
        /// The source language tag.
        /// </summary>
        [JsonProperty("sourceLanguageTag")]
        public string SourceLanguageTag { get; init; }

        /// <summary>
        /// The target language tags.
        /// </summary>
        [JsonProperty("targetLanguageTags")]
        public List<string> TargetLanguageTags { get; init; }
    }
}
