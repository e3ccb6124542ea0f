namespace Zaldaren.QuizmakerImport;

/// <summary>
/// Indicates the result of a quiz project import
/// </summary>
public enum QuizmakerImportResult
{
    Success,
    Failure,
    /// <summary>
    /// The project is newer than this importer understands.
    /// </summary>
    FutureVersion,
    /// <summary>
    /// The project's version is recognised but cannot be imported.
    /// </summary>
    UnsupportedVersion
}
