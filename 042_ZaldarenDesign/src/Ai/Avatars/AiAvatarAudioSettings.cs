using System;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Ai.Avatars;

/// <summary>
/// Settings used by the audio media element for AI driven presentations and avatars.
/// </summary>
[Serializable]
public sealed record AiAvatarAudioSettings:IAiAvatarAudioSettings
{
    /// <summary>
    /// Initializes a new instance of the <see cref="AiAvatarAudioSettings"/> class.
    /// </summary>
    public AiAvatarAudioSettings()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="AiAvatarAudioSettings"/> class as a copy of another instance.
    /// </summary>
    /// <param name="other">The instance to copy.</param>
    /// <param name="copyOptions">The options used when copying.</param>
    public AiAvatarAudioSettings(AiAvatarAudioSettings other, CopyOptions copyOptions)
    {
        // Every member is a string, double or bool, so plain assignment gives a copy that shares
        // nothing mutable with the source.
        Text = other.Text;
        Model = other.Model;
        ModelId = other.ModelId;
        VoiceId = other.VoiceId;
        // No range is checked here. Stability, Similarity and StyleExaggeration are copied exactly
        // as given.
        Stability = other.Stability;
        VoiceName = other.VoiceName;
        Similarity = other.Similarity;
        SpeakerBoost = other.SpeakerBoost;
        // A property added to this record must also be assigned here. Otherwise copies get its
        // default, such as null or 0, while record equality still compares it, so the copy no
        // longer equals its source.
        StyleExaggeration = other.StyleExaggeration;
    }

    /// <summary>
    /// Gets or initializes the script or transcript that is used to generate audio.
    /// </summary>
    public string? Text { get; init; }

    /// <summary>
    /// Gets or initializes the audio model to use for audio generation.
    /// </summary>
    public string? Model { get; init; }

    /// <summary>
    /// Gets or initializes the model identifier to use for audio generation.
    /// </summary>
    public string? ModelId { get; init; }

    /// <summary>
    /// Gets or initializes the voice identifier to use for audio generation.
    /// </summary>
    public string? VoiceId { get; init; }

    /// <summary>
    /// Gets or initializes the voice stability.
    /// </summary>
    public double Stability { get; init; }

    /// <summary>
    /// Gets or initializes the voice name.
    /// </summary>
    public string? VoiceName { get; init; }

    /// <summary>
    /// Gets or initializes the voice similarity.
    /// </summary>
    public double Similarity { get; init; }
    
    /// <summary>
    /// Gets or initializes a value indicating whether speaker boost is enabled.
    /// </summary>
    public bool SpeakerBoost { get; init; }

    /// <summary>
    /// Gets or initializes the style exaggeration used for generation.
    /// </summary>
    public double StyleExaggeration { get; init; }
}
