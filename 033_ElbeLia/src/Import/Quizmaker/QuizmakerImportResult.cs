/*
 * Quizmaker import outcome. Success is explicitly zero, so it is also the default value.
 */
namespace ElbeLia.Import.Quizmaker;

public enum QuizmakerImportResult
{
    Success = 0,
    Failure,
    FutureVersion,
    UnsupportedVersion
}
