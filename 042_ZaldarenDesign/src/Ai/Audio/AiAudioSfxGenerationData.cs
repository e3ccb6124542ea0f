/*
 * Holds the immutable settings for generating a sound effect from a text prompt: the prompt,
 * automatic or fixed duration, prompt influence and whether to add closed captions. The constants
 * give defaults and allowed ranges, but the constructors store values without checking them.
 */
using MessagePack;
using System;

namespace Zaldaren.Design.Ai.Audio;

[Serializable]
public sealed record AiAudioSfxGenerationData : IAiAudioGenerationData, IClosedCaptionedGenerationData
{
    public const bool AutoDurationDefault = true;
    public const double DurationDefault = 2;
    public const double DurationMin = 0.5;
    public const double DurationMax = 22;
    public const double PromptInfluenceDefault = 0.30;
    public const double PromptInfluenceMin = 0;
    public const double PromptInfluenceMax = 1;
    public const int PromptMaxLength = 450;
    public const bool GenerateClosedCaptionsDefault = true;

    public string Prompt { get; }

    public bool AutoDuration { get; }

    public double Duration { get; }

    public double PromptInfluence { get; }

    public bool GenerateClosedCaptions { get; }

    /// <summary>
    /// Starts from an empty prompt and every default, so Duration is 2 and PromptInfluence is 0.30.
    /// </summary>
    public AiAudioSfxGenerationData() : this(string.Empty, AutoDurationDefault, DurationDefault,
        PromptInfluenceDefault, GenerateClosedCaptionsDefault)
    {
    }

    public AiAudioSfxGenerationData(
        string prompt,
        bool autoDuration,
        double duration,
        double promptInfluence,
        bool generateClosedCaptions)
    {
        Prompt = prompt;
        AutoDuration = autoDuration;
        Duration = duration;
        PromptInfluence = promptInfluence;
        GenerateClosedCaptions = generateClosedCaptions;
    }

    /// <summary>
    /// Every member is a string, double or bool, so this delegates to the record's copy
    /// constructor, which copies each value as is.
    /// </summary>
    public AiAudioSfxGenerationData(AiAudioSfxGenerationData other, CopyOptions copyOptions) : this(other)
    {

    }
}
