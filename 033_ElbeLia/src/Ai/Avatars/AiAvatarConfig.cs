using Zaldaren.Design.Ai.Avatars;

namespace ElbeLia.Ai.Avatars;

/// <summary>
/// What an avatar is generated from: the transcript, the slug of its file names, and the voice,
/// character and image prompt of the avatar it replaces, when there is one.
/// </summary>
internal sealed record AiAvatarConfig
{
    public string Transcription { get; init; }

    public string FilenameSlug { get; init; }

    public AiAvatarAudioSettings AiAudioSettings { get; init; }

    public string CharacterId { get; init; }

    public string ImageEditPrompt { get; init; }
}
