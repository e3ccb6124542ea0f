/*
 * Builds a snapshot of one TTS model: From copies identity, the text-length limit and the
 * capability flags from the model, and turns the API model's language list into name-sorted
 * TtsLanguageInfo entries.
 */
namespace ElbeLia.AI.Chat.Tools.AiAudioV2.Models;

using System;
using System.Linq;

using ElbeLia.AI.Audio.Models;

/// <summary>
/// Snapshot of a TTS model's capabilities and its language list.
/// </summary>
internal sealed record TtsModelInfo(
    string ModelId,
    string DisplayName,
    string Description,
    TtsLanguageInfo[] Languages,

    int     MaxTextLength,
    bool SupportsSpeed,
    bool SupportsSimilarityBoost,
    bool SupportsStyle,
    bool SupportsSpeakerBoost,
    bool SupportsContinuousStability,
    bool SupportsAudioTags,
    bool IsDefault
) {
    public static TtsModelInfo From(TtsModelWithDetails details) {
        var model = details.Model;
        // A null language list becomes an empty array, so Languages is never null here; names sort
        // case-insensitively, so "english" comes before "French".
        var languages = (details.ApiModel.Languages ?? [ ])
            .Select(TtsLanguageInfo.From)
            .OrderBy(l => l.Name, StringComparer.OrdinalIgnoreCase)
            .ToArray();

        // Arguments are positional, so the seven bool flags must stay in the record's parameter
        // order; a swap would still compile.
        return new TtsModelInfo(
            model.Id,
            model.Display,
            model.Description,
            languages,
            model.MaxTextLength,
            model.IsSpeedSupported,
            model.IsSimilarityBoostSupported,
            model.IsStyleSupported,
            model.IsSpeakerBoostSupported,
            model.IsContinuousStabilitySupported,
            model.IsAudioTagsSupported,
            model.IsDefault);
    }
}
