namespace Zaldaren.Model;

/// <summary>
/// Where an imported picture came from, as reported with the image import analytics.
/// </summary>
public enum ImageImportSource
{
    Unknown,
    Clipboard,
    CopyPaste,
    ScreenCaptureTool
}
