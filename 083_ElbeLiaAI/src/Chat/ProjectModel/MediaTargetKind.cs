namespace ElbeLia.AI.Chat.ProjectModel;

/// <summary>
/// Identifies which media surface was targeted, for user-facing mishap messages: an audio clip's
/// own settings versus those of the video it is inserted into, which live on the video's <c>InsertAudio</c> and use
/// different names.
/// </summary>
internal enum MediaTargetKind
{
    /// <summary>
    /// Audio means the clip's own settings. Video means the audio inserted into a video, whose
    /// settings carry different names.
    /// </summary>
    Audio,
    Video,

    /// <summary>
    /// The scene's background-audio playlist, which is an audio playlist and not an
    /// audio clip, so its settings use playlist names rather than clip names.
    /// </summary>
    BackgroundAudio,
}
