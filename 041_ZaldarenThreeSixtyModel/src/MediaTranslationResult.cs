using System.Collections.Generic;
using MessagePack;
using Newtonsoft.Json;
using Zaldaren.Translation;

namespace Zaldaren.ThreeSixty.Model;

/// <summary>
/// MessagePack keys are property names, so renaming Status or Request breaks stored binary data.
/// Besides the service's request, it holds what the course applies: the source file it is for (Id),
/// whether the media is translatable, its source transcript and one result per target language.
/// </summary>
[MessagePackObject(true)]
public sealed class MediaTranslationResult
{
    public MediaTranslationResult()
    {
    }

    public MediaTranslationResult(
        string id,
        bool isTranslatable,
        List<MediaTranslationTranscriptSegment> sourceTranscript,
        List<MediaTranslationTranscriptResult> targetTranslations)
    {
        Id = id;
        IsTranslatable = isTranslatable;
        SourceTranscript = sourceTranscript;
        TargetTranslations = targetTranslations ?? new List<MediaTranslationTranscriptResult>();
    }

    [JsonProperty("status")]
    public string Status { get; private set; }

    /// <summary>
    /// JSON key differs from the property name; keep it when renaming Request.
    /// </summary>
    [JsonProperty("mediaTranslationRequest")]
    public MediaTranslationRequest Request { get; private set; }

    /// <summary>The source file the media was translated from.</summary>
    [JsonProperty("id")]
    public string Id { get; private set; }

    [JsonProperty("isTranslatable")]
    public bool IsTranslatable { get; private set; }

    [JsonProperty("sourceTranscript")]
    public List<MediaTranslationTranscriptSegment> SourceTranscript { get; private set; }

    /// <summary>Never null: an empty list when there are no targets.</summary>
    [JsonProperty("targetTranslations")]
    public List<MediaTranslationTranscriptResult> TargetTranslations { get; private set; } = new List<MediaTranslationTranscriptResult>();
}
