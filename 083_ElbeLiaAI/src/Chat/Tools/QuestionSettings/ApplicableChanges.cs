namespace ElbeLia.AI.Chat.Tools.QuestionSettings;

/// <summary>
/// Which requested question settings may be written to a question: each flag is set only when the
/// question supports the setting and writing it would change the question (attempts: when they
/// apply at all, since the rules helper reports afterwards whether they changed).
/// </summary>
internal sealed record ApplicableChanges(
    bool ApplyFeedback,
    bool ApplyScore,
    bool ApplyShuffle,
    bool ApplyRequire,
    bool ApplyAttempts,
    bool ApplySubmissionType)
{
    /// <summary>
    /// True when at least one setting may be written.
    /// </summary>
    public bool HasApplicableChanges =>
        ApplyFeedback || ApplyScore || ApplyShuffle || ApplyRequire || ApplyAttempts || ApplySubmissionType;

    /// <summary>
    /// True when the question changed: a written setting that differed, or attempts that the rules
    /// helper reports as applied.
    /// </summary>
    public bool HadActualChanges(bool attemptsApplied) =>
        ApplyFeedback || ApplyScore || ApplyShuffle || ApplyRequire || ApplySubmissionType || attemptsApplied;
}
