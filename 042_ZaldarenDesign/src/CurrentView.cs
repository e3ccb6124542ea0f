namespace Zaldaren.Design;

/// <summary>
/// The names another version gives the views that its commands compare <c>View</c> with, on this
/// version's <see cref="Views"/>: the slide design view, the master (shape) designer, the preview, and the form views of a question and of a question bank.
/// </summary>
public static class CurrentView
{
    public const int Composition = Views.Slide;
    public const int ShapeDesigner = Views.Master;
    public const int Share = Views.Preview;
    public const int QuestionForm = UI.ViewType.KnowledgeStackMetadata;
    public const int QuestionBankForm = UI.ViewType.QuestionBanks;
}
