namespace ElbeLia.Commands.AiAvatars;

/// <summary>
/// The avatar lifecycle actions that can be simulated.
/// </summary>
internal enum AvatarSimulationAction
{
    /// <summary>
    /// Inserts a new avatar.
    /// </summary>
    Insert,

    /// <summary>
    /// Replaces an avatar with another character.
    /// </summary>
    Replace,

    /// <summary>
    /// Regenerates an avatar in place.
    /// </summary>
    Regenerate,

    /// <summary>
    /// Legacy/unresumable-session resume.
    /// </summary>
    UnresumableResume
}
