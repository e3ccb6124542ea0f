namespace Zaldaren.Design;

/// <summary>
/// The main form's views under the names the ribbon's tab commands compare BaseCommand.View with.
/// The views that Views holds keep its values (the player view is the preview); the views of the
/// video editor and the asset, take, recording and caption translation views have values of their
/// own that no view in Views uses.
/// </summary>
public static class ZaldarenView
{
    public const int Edit = Views.Slide;
    public const int MasterSlideView = Views.Master;
    public const int Story = Views.Project;
    public const int PlayerView = Views.Preview;
    public const int VideoView = 30;
    public const int VideoEditor = 31;
    public const int Assets = 32;
    public const int Takes = 33;
    public const int Recording = 34;
    public const int CaptionTranslations = 35;
}
