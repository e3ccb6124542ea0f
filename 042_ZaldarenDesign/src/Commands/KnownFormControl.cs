namespace Zaldaren.Design.Commands;

/// <summary>
/// The main form's views under the names the view-dependent services compare the current view with
/// (the values of <see cref="Views"/>; the question banks tab is the main form's view 21).
/// </summary>
public enum KnownFormControl
{
    StoryBoard = Views.Project,
    ProjectView = Views.Project,
    PreviewVIew = Views.Preview,
    SlideSort = Views.Slide,
    QuestionsView = 21,
}
