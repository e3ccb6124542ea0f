namespace Zaldaren.Design;

/// <summary>
/// Provides context for changeable pictures.
/// </summary>
public static class ChangeablePictureContext
{
    /// <summary>
    /// Gets whether the picture can be reset.
    /// </summary>
    public static bool CanReset => ChangeablePicture?.CanReset ?? false;

    /// <summary>
    /// Gets whether the picture can be changed.
    /// </summary>
    public static bool CanChange => ChangeablePicture?.CanChange ?? false;

    /// <summary>
    /// Gets whether the picture can be localized.
    /// </summary>
    public static bool CanLocalize => ChangeablePicture?.CanLocalize ?? false;

    /// <summary>
    /// Gets the changeable picture.
    /// </summary>
    public static IChangePicture? ChangeablePicture
    {
        get
        {
            // With no picture under a single selection, all three capability flags read false.
            return ProjectProvider.CurrentSlideBase is { Shapes.Selected.Count: 1 }
                ? ProjectProvider.CurrentSlideBase.Shapes.Selected[0] as IChangePicture
                : null;
        }
    }
}
