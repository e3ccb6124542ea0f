/*
 * Flattens a TTS model and its API details into one immutable record for the agent, pairing the
 * model's limits and capability flags with a sorted language list.
 */
using ElbeLia.Ai.Audio.ViewModel;
using System;
using System.ComponentModel;
using System.Linq;
using ElbeLia.AI.Audio.Models;
using Zaldaren.ThreeSixty.Model.AI;

namespace ElbeLia.AI.Chat.Tools.AiAudio;

/// <summary>
/// A single TTS model as exposed to the agent.
/// </summary>
internal sealed record TtsModelInfo(
    string ModelId,
    string DisplayName,
    string? Description,
    TtsLanguageInfo[] Languages,
    int MaxTextLength,
    bool SupportsSpeed,
    bool SupportsSimilarityBoost,
    bool SupportsStyle,
    bool SupportsSpeakerBoost,
    bool SupportsContinuousStability,
    bool SupportsAudioTags,
    bool IsDefault
)
{
    /// <summary>
    /// Every field except the languages comes from details.Model; ApiModel supplies only the
    /// language list.
    /// </summary>
    public static TtsModelInfo From(TtsModelWithDetails details)
    {
        TtsModel model = details.Model;
        // A null language list becomes an empty array, and sorting ignores case, so French, arabic
        // and English come out as arabic, English, French.
        TtsLanguageInfo[] languages = (details.ApiModel.Languages ?? [])
            .Select(TtsLanguageInfo.From)
            .OrderBy(language => language.Name, StringComparer.OrdinalIgnoreCase)
            .ToArray();
        return new(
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
