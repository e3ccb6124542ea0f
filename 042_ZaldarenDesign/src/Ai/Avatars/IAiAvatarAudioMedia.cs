/*
 * Audio for an AI avatar: URL, key, transcript and settings, all init-only.
 */
namespace Zaldaren.Design.Ai.Avatars;

public interface IAiAvatarAudioMedia
{
    string Url { get; init; }
    string AudioKey { get; init; }
    string Transcript { get; init; }
    IAiAvatarAudioSettings AiAvatarAudioSettings { get; init; }
}
