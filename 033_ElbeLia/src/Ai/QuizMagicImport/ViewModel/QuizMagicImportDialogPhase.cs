/*
 * Lists the dialog phases: input, fetching, building the quiz, and results.
 */
namespace ElbeLia.Ai.QuizMagicImport.ViewModel;

internal enum QuizMagicImportDialogPhase
{
    Input,

    Fetching,

    BuildingQuiz,

    Results
}
