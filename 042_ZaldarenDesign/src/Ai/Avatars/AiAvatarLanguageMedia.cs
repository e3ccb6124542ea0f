using System;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Ai.Avatars;

/// <summary>
/// Represents the audio and video media associated with an AI avatar language variation.
/// </summary>
[Serializable]
public sealed class AiAvatarLanguageMedia : IAiAvatarLanguageMedia
{
    /// <summary>
    /// Initializes a new instance of the <see cref="AiAvatarLanguageMedia"/> class.
    /// </summary>
    public AiAvatarLanguageMedia()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="AiAvatarLanguageMedia"/> class as a copy of another instance.
    /// </summary>
    /// <param name="other">The instance to copy.</param>
    /// <param name="copyOptions">The options used when copying.</param>
    public AiAvatarLanguageMedia(AiAvatarLanguageMedia other, CopyOptions copyOptions)
    {
        // Audio and video are nested media, so they go through the cloner with the caller's copy
        // options rather than being assigned directly.
        Audio = ObjectCloner.CloneMember<IAiAvatarAudioMedia>(other.Audio, copyOptions, null);
        Video = ObjectCloner.CloneMember<IAiAvatarVideoMedia>(other.Video, copyOptions, null);
        // The count and the job and request identifiers are copied as they are, so the copy points
        // at the same generation jobs as its source. A new member must be added here too, or
        // copies lose it.
        IterationCount = other.IterationCount;
        GenerationJobId = other.GenerationJobId;
        AiConnectJobId = other.AiConnectJobId;
        GenerationRequestId = other.GenerationRequestId;
    }

    /// <summary>
    /// Gets or sets the audio media for the language variation.
    /// </summary>
    public IAiAvatarAudioMedia? Audio { get; set; }

    /// <summary>
    /// Gets or sets the video media for the language variation.
    /// </summary>
    public IAiAvatarVideoMedia? Video { get; set; }

    /// <inheritdoc/>
    public int IterationCount { get; set; }

    /// <inheritdoc/>
    public Guid GenerationJobId { get; set; }

    /// <inheritdoc/>
    public string? AiConnectJobId { get; set; }

    /// <inheritdoc/>
    public string? GenerationRequestId { get; set; }
}
