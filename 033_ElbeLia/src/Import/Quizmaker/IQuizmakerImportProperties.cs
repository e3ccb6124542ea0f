/*
 * Read-only settings for a Quizmaker import: the quiz object id, design and layout ids, slide
 * title, tab name, project path and resize mode.
 */
namespace ElbeLia.Import.Quizmaker;

public interface IQuizmakerImportProperties
{
    string QuizObjectId { get; }
    int DesignId { get; }
    int LayoutId { get; }
    string SlideTitle { get; }
    string TabName { get; }
    string ProjectPath { get; }
    QuizmakerImporterResizeMode ResizeMode { get; }
}
