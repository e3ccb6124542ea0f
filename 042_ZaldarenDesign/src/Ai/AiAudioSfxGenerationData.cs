using System;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;

namespace Zaldaren.Design.Ai;

/// <summary>
/// Immutable record: every property is get-only, and the compiler-generated equality compares
/// Prompt, AutoDuration, Duration, PromptInfluence and GenerateClosedCaptions, so two requests with
/// the same settings are equal.
/// </summary>
[Serializable]
public sealed record AiAudioSfxGenerationData : IAiGenerationData, IClosedCaptionedGenerationData
{
    /// <summary>
    ///     The default setting for automatically detecting the duration of the sound.
    ///     The model will try to predict the duration of the sound based on the prompt by default.
    /// </summary>
    public const bool AutoDurationDefault = true;

    /// <summary>
    ///     The default length of the generated sound in seconds.
    /// </summary>
    public const double DurationDefault = 2;

    /// <summary>
    ///     The minimum length of the generated sound in seconds.
    /// </summary>
    public const double DurationMin = 0.5;

    /// <summary>
    ///     The maximum length of the generated sound in seconds.
    /// </summary>
    public const double DurationMax = 22;

    /// <summary>
    ///     The default amount of influence the provided sound has on the generated sound.
    ///     A higher value will result in sounds that more closely match the prompt but might
    ///     sacrifice the overall sound quality. A lower value will result in higher quality
    ///     sounds but with less obvious correlations to the prompt.
    /// </summary>
    /// <remarks>
    ///     Default value is 0.3.
    /// </remarks>
    public const double PromptInfluenceDefault = 0.3;

    /// <summary>
    ///     Default value for whether or not to generate text tracks that sync to the sound effect.
    /// </summary>
    public const bool GenerateClosedCaptionsDefault = true;

    /// <summary>
    ///     Initializes a new instance of the <see cref="AiAudioSfxGenerationData" /> class.
    /// </summary>
    /// <param name="prompt">
    ///     The text to generate the sound effect from.
    /// </param>
    /// <param name="autoDuration">
    ///     A value indicating whether or not to detect the duration of the sound effect.
    /// </param>
    /// <param name="duration">
    ///     The length of the generated sound in seconds.
    /// </param>
    /// <param name="promptInfluence">
    ///     The amount of influence the provided sound has on the generated sound.
    /// </param>
    /// <param name="generateClosedCaptions">
    ///     A value indicating whether or not to generate the text track to sync with the sound effect.
    /// </param>
    public AiAudioSfxGenerationData(string prompt, bool autoDuration, double duration, double promptInfluence, bool generateClosedCaptions)
    {
        // Values are stored unchanged. Nothing here clamps Duration to DurationMin..DurationMax
        // (0.5 to 22 seconds) or checks Prompt and PromptInfluence, so range rules belong to the
        // code that builds the request. Duration is kept even when autoDuration is true.
        Prompt = prompt;
        AutoDuration = autoDuration;
        Duration = duration;
        PromptInfluence = promptInfluence;
        GenerateClosedCaptions = generateClosedCaptions;
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="AiAudioSfxGenerationData" /> class using
    ///     specified original to create an inner clone.
    /// </summary>
    /// <param name="other">
    ///     The original from which a deep clone is being made.
    /// </param>
    /// <param name="copyOptions">
    ///     The copy options that dictate how child objects and property collections are cloned.
    /// </param>
    public AiAudioSfxGenerationData(AiAudioSfxGenerationData other, CopyOptions copyOptions) : this(other)
    {
    }

    /// <summary>
    ///     Initializes a new instance of the <see cref="AiAudioSfxGenerationData" /> class using an
    ///     existing instance to create an inner clone.
    /// </summary>
    /// <param name="original"></param>
    private AiAudioSfxGenerationData(AiAudioSfxGenerationData original)
    {
        // As the copy constructor of a sealed record, this is also what a with expression calls.
        // Every property must be copied here, because one added to the record but left out would
        // come back as its default in every copy. All members are strings or values, so this
        // shallow copy is already complete, which is why the CopyOptions overload just forwards
        // here.
        Prompt = original.Prompt;
        AutoDuration = original.AutoDuration;
        Duration = original.Duration;
        PromptInfluence = original.PromptInfluence;
        GenerateClosedCaptions = original.GenerateClosedCaptions;
    }

    /// <summary>
    ///     The text to generate the sound effect from.
    /// </summary>
    /// <value>
    ///     The text to generate the sound effect from.
    /// </value>
    public string Prompt { get; }

    /// <summary>
    ///     Gets the value indicating whether or whether the duration value will be automatically
    ///     detected based on the prompt.
    /// </summary>
    public bool AutoDuration { get; }

    /// <summary>
    ///     Gets the duration, in seconds, of the sound effect.
    /// </summary>
    public double Duration { get; }

    /// <summary>
    ///     Gets the amount of influence the provided sound has on the generated sound.
    ///     A higher value will result in sounds that more closely match the prompt but might
    ///     sacrifice the overall sound quality. A lower value will result in higher quality
    ///     sounds but with less obvious correlations to the prompt.
    /// </summary>
    public double PromptInfluence { get; }

    /// <summary>
    ///     Gets a value indicating whether or not text tracks should be generated to match the sound effect.
    /// </summary>
    public bool GenerateClosedCaptions { get; }
}
