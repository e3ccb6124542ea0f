namespace Zaldaren.Enums;

/// <summary>
/// The main window's views by the names the commands compare <c>View</c> with; the numbers are
/// <see cref="Zaldaren.Design.Views"/>'.
/// </summary>
public static class ProjectViewType
{
    public const int Start = Zaldaren.Design.Views.Start;
    public const int Slide = Zaldaren.Design.Views.Slide;
    public const int Slide360 = Zaldaren.Design.Views.ThreeSixtyDegreeMediaEditor;
}
