namespace Zaldaren.Design;

/// <summary>
/// The main window's views under the names that the commands compare <c>BaseCommand.View</c> with.
/// The views this program has keep the ids of <see cref="Views"/>; the slides list, the answer keys
/// and the create-project screen have ids of their own that no view in <see cref="Views"/> uses.
/// </summary>
public static class AppView
{
    public const int Preview = Views.Preview;
    public const int Slide = Views.Slide;

    /// <summary>The view a slide is edited in.</summary>
    public const int Edit = Views.Slide;

    public const int Slides = 23;
    public const int AnswerKeysView = 24;
    public const int CreateProjectFile = 25;
}
