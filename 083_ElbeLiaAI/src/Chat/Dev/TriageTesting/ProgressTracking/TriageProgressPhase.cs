namespace ElbeLia.AI.Chat.Dev.TriageTesting.ProgressTracking;

/// <summary>
/// Where a run's progress stands when the runner reports it. The UI owns the wording for each
/// phase, so nothing phrase-dependent crosses the temp file or the engine interface.
/// </summary>
internal enum TriageProgressPhase
{
    /// <summary>
    /// Values only, with no text, since the UI supplies the wording for each phase.
    /// </summary>
    CaseStarting,
    SampleCompleted,
    CaseCompleted
}
