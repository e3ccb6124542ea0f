/*
 * Read-only record of one translation target for a media item: its language tag, status, result
 * content id, error code, timestamps as strings, and the translated transcript.
 */
using System;
using MessagePack;
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Model;

[Serializable]
[MessagePackObject(true)]
public sealed partial class MediaTranslationTarget
{
    [JsonProperty("targetLanguageTag")]
    public string TargetLanguageTag { get; private set; }

    [JsonProperty("status")]
    public string Status { get; private set; }

    [JsonProperty("translatedContentId")]
    public string TranslatedContentId { get; private set; }

    [JsonProperty("errorCode")]
    public string ErrorCode { get; private set; }

    [JsonProperty("createdAt")]
    public string CreatedAt { get; private set; }

    [JsonProperty("updatedAt")]
    public string UpdatedAt { get; private set; }

    /// <summary>
    /// Holds the transcript in the target language, serialized under the JSON key
    /// "targetTranscript".
    /// </summary>
    [JsonProperty("targetTranscript")]
    public MediaTranslationTranscript TargetTranscript { get; private set; }
}
