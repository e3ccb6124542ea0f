namespace Zaldaren.Model;

/// <summary>
/// Where an imported video came from, as reported with the video import analytics. None (0) is
/// the default.
/// </summary>
public enum VideoImportSource
{
    None,
    Undefined,
    Unknown,
    Insert,
    BrowseFile,
    File,
    FromFile,
    Camera,
    Webcam,
    ContentLibrary,
    FromStockMedia,
    MediaLibrary,
    UIEmbedContentLibrary,
    ImportEmbed,
    PublishDialog,
    RibbonCommand,
    RibbonInsert,
    ScreenRecording
}
