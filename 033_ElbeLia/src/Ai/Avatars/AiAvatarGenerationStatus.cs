namespace ElbeLia.Ai.Avatars;

/// <summary>
/// The state of an avatar generation request, as <see cref="AiAvatarsGenerationStatus.StatusEnum"/> maps the service's text.
/// </summary>
public enum AiAvatarGenerationStatus
{
    None,
    InProgress,
    Success,
    Error
}
