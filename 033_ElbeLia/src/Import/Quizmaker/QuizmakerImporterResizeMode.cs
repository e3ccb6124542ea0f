/*
 * Resize choice for a Quizmaker import, including a Cancel option. ResizeQuiz is the default
 * value.
 */
namespace ElbeLia.Import.Quizmaker;

public enum QuizmakerImporterResizeMode
{
    ResizeQuiz,
    ResizeStory,
    None,
    Cancel
}
