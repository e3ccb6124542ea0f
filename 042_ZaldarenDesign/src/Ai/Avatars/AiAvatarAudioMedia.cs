using System;
using System.Text.Json.Serialization;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Ai.Avatars;

/// <summary>
/// Represents the audio presentation media element and any associated settings used by an AI driven avatar.
/// </summary>
[Serializable]
public sealed record AiAvatarAudioMedia : IAiAvatarAudioMedia
{
    /// <summary>
    /// Initializes a new instance of the <see cref="AiAvatarAudioMedia"/> class.
    /// </summary>
    public AiAvatarAudioMedia()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="AiAvatarAudioMedia"/> class as a copy of another instance.
    /// </summary>
    /// <param name="other">The instance to copy.</param>
    /// <param name="copyOptions">The options used when copying.</param>
    public AiAvatarAudioMedia(AiAvatarAudioMedia other, CopyOptions copyOptions)
    {
        // Strings are immutable, so sharing them with the source is enough. A later change to the
        // source cannot reach this copy through them.
        Url = other.Url;
        AudioKey = other.AudioKey;
        Transcript = other.Transcript;
        // The settings object is the only nested member, so it goes through the cloner with the
        // caller's copy options instead of being assigned directly.
        AiAvatarAudioSettings = ObjectCloner.CloneMember<IAiAvatarAudioSettings>(other.AiAvatarAudioSettings, copyOptions, null);
    }

    /// <summary>
    /// Gets or initializes the Url used to resolve the audio file.
    /// </summary>
    public string? Url { get; init; }

    /// <summary>
    /// Gets or initializes the audio key that is used to identify the audio file.
    /// </summary>
    public string? AudioKey { get; init; }

    /// <summary>
    /// Gets or initializes the script or transcript that is used to generate the audio file.
    /// </summary>
    public string? Transcript { get; init; }

    /// <summary>
    /// Gets or initializes the audio settings used to generate the audio file.
    /// </summary>
    public IAiAvatarAudioSettings? AiAvatarAudioSettings { get; init; }
}
