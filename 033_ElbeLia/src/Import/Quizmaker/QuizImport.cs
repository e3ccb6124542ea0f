namespace ElbeLia.Import.Quizmaker;

/// <summary>
/// The rules of a quiz import for the running program, set once by its host when it loads
/// (Host.Load).
/// </summary>
public static class QuizImport
{
    public static IQuizImportRules QuizImportRules { get; set; }
}
