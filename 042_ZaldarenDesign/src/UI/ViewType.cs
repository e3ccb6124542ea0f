namespace Zaldaren.Design.UI;

/// <summary>
/// The main form's views under the names the commands compare BaseCommand.View with. The views that
/// Views holds keep its values; the others have values of their own that no view in Views uses.
/// </summary>
public static class ViewType
{
    public const int Preview = Views.Preview;
    public const int Alternate = 15;
    public const int NotesView = 16;
    public const int Accessibility = 17;
}
