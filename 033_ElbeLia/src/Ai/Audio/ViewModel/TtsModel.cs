/*
 * Describes the selectable text-to-speech models and maps requested generation settings to what
 * each model accepts. Four fixed instances carry a text limit and capability flags set once
 * through init. Each Resolve method passes a setting through when the model supports it and
 * otherwise swaps in the AiAudioTtsGenerationData default. Stability is snapped to the nearest of
 * three steps when continuous stability is unsupported. Default and IsDefault read DefaultModelId
 * on each access.
 */
using System;
using Zaldaren.Design.Ai.Audio;
using Resources = ElbeLia.AI.Properties.Resources;

namespace ElbeLia.Ai.Audio.ViewModel;

/// <summary>
/// Immutable voice record; records compare equal when Id, Display and Description all match.
/// The settings a model does not take are sent at their defaults.
/// </summary>
internal record TtsModel(string Id, string Display, string Description)
{
    /// <summary>
    /// These are the only stability values a step-only model accepts; the scan goes in this order,
    /// so a tie goes to the lower step.
    /// </summary>
    private static readonly double[] StabilitySteps = [0.0, 0.5, 1.0];

    /// <summary>
    /// The Eleven models take audio tags but no speed, similarity, style, speaker boost or
    /// continuous stability, so those settings resolve to defaults.
    /// </summary>
    public static TtsModel ElevenV4 { get; } = new(AiAudioTtsGenerationData.ElevenV4Id, Resources.AiTtsModelElevenV4Display, Resources.AiTtsModelElevenV4Description)
    {
        MaxTextLength = 5000,
        IsAudioTagsSupported = true,
    };

    public static TtsModel ElevenV3 { get; } = new(AiAudioTtsGenerationData.ElevenV3Id, Resources.AiTtsModelElevenV3Display, Resources.AiTtsModelElevenV3Description)
    {
        MaxTextLength = 5000,
        IsAudioTagsSupported = true,
    };

    public static TtsModel MultilingualV2 { get; } = new(AiAudioTtsGenerationData.MultilingualV2Id, Resources.AiTtsModelMultilingualV2Display, Resources.AiTtsModelMultilingualV2Description)
    {
        MaxTextLength = 10000,
        IsSpeedSupported = true,
        IsSimilarityBoostSupported = true,
        IsStyleSupported = true,
        IsSpeakerBoostSupported = true,
        IsContinuousStabilitySupported = true,
    };

    public static TtsModel FlashV25 { get; } = new(AiAudioTtsGenerationData.FlashV25Id, Resources.AiTtsModelFlashV25Display, Resources.AiTtsModelFlashV25Description)
    {
        MaxTextLength = 40000,
        IsSpeedSupported = true,
        IsSimilarityBoostSupported = true,
        IsContinuousStabilitySupported = true,
    };

    /// <summary>
    /// The model of AiAudioTtsGenerationData.DefaultModelId, read anew each time.
    /// </summary>
    public static TtsModel Default => AiAudioTtsGenerationData.DefaultModelId == ElevenV4.Id ? ElevenV4 : ElevenV3;

    /// <summary>
    /// Like the flags below, this is set only in an initializer; as record instance state it also
    /// enters the generated equality.
    /// </summary>
    public int MaxTextLength { get; init; }

    public bool IsSpeedSupported { get; init; }

    public bool IsSimilarityBoostSupported { get; init; }

    public bool IsStyleSupported { get; init; }

    public bool IsSpeakerBoostSupported { get; init; }

    /// <summary>
    /// False for models that take only the stability steps 0, 0.5 and 1.
    /// </summary>
    public bool IsContinuousStabilitySupported { get; init; }

    public bool IsAudioTagsSupported { get; init; }

    public bool IsDefault => Id == AiAudioTtsGenerationData.DefaultModelId;

    /// <summary>
    /// Returns the input unchanged when continuous stability is supported. Otherwise it returns the
    /// closest step: for 0.8 the scan goes 0.0 (distance 0.8), then 0.5 (0.3), then 1.0 (0.2),
    /// giving 1.0, and -2 gives 0.0.
    /// </summary>
    public double ResolveStability(double stability)
    {
        if (IsContinuousStabilitySupported)
        {
            return stability;
        }

        var nearest = StabilitySteps[0];
        foreach (var step in StabilitySteps)
        {
            // Strict less-than keeps the earlier step on ties, so 0.25 gives 0.0 and 0.75 gives
            // 0.5; NaN never compares less and yields 0.0.
            if (Math.Abs(step - stability) < Math.Abs(nearest - stability))
            {
                nearest = step;
            }
        }

        return nearest;
    }

    /// <summary>
    /// This and the three methods below ignore the input when their flag is false.
    /// </summary>
    public double ResolveSpeed(double speed) => IsSpeedSupported ? speed : AiAudioTtsGenerationData.SpeedDefault;

    public double ResolveSimilarityBoost(double similarityBoost) => IsSimilarityBoostSupported ? similarityBoost : AiAudioTtsGenerationData.SimilarityBoostDefault;

    public double ResolveStyle(double style) => IsStyleSupported ? style : AiAudioTtsGenerationData.StyleDefault;

    public bool ResolveSpeakerBoost(bool speakerBoost) => IsSpeakerBoostSupported ? speakerBoost : AiAudioTtsGenerationData.SpeakerBoostDefault;
}
