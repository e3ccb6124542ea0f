namespace Zaldaren.Design;

/// <summary>
/// The main form's views under the names that the side panels and the AI state compare the
/// current view with (values of <see cref="Views"/>; the question banks tab is view 21 and the
/// form view of a question slide view 22).
/// </summary>
public static class MainFormView
{
    public const int Project = Views.Project;
    public const int Storyboard_Slides = Views.Slide;
    public const int Preview_SceneDecks = Views.Preview;
    public const int Slide = Views.Slide;
    public const int QuestionBank = 21;
    public const int Sub1 = 22;
}
