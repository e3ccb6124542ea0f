namespace ElbeLia.CloudManager;

/// <summary>
/// How a push outcome observation relates to a save awaited for a given remote-project id.
/// </summary>
internal enum PushOutcomeMatch
{
    /// <summary>
    /// Some other save's outcome (or none awaited): leave the observation for whoever waits for it.
    /// </summary>
    Unrelated,

    /// <summary>
    /// Another save's outcome arrived while a different save was being awaited: tell the awaited
    /// save it ended AND leave the observation for whoever waits for it.
    /// </summary>
    TellAndKeepWaiting,

    /// <summary>
    /// This save's own outcome: consumed here, to resolve this save.
    /// </summary>
    AwaitedSave
}
