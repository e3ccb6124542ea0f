namespace ElbeLia.Import.PowerPoint;

/// <summary>
/// Error codes used when there is an error while attempting to import a Quizmaker or Engage file.
/// </summary>
public enum ContinuationErrorCode
{
    /// <summary>
    /// Zero means no error; each other code names the source that failed, Quizmaker or Engage, and
    /// why.
    /// </summary>
    None = 0,
    QuizmakerImportFailed,
    QuizmakerFileMissing,
    QuizmakerImportVersionUnsupported,
    EngageImportFailed,
    EngageFileMissing,
}
