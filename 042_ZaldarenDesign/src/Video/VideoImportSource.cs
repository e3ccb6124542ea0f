namespace Zaldaren.Design.Video
{
    /// <summary>
    /// Where a video that is inserted or replaced comes from; analytics report it and a screen
    /// recording marks the asset as captured.
    /// </summary>
    public enum VideoImportSource
    {
        Undefined,
        None,
        Unknown,
        Insert,
        RibbonInsert,
        RibbonCommand,
        File,
        FromFile,
        BrowseFile,
        Camera,
        Webcam,
        ScreenRecording,
        ContentLibrary,
        FromStockMedia,
        MediaLibrary,
        UIEmbedContentLibrary,
        ImportEmbed,
        PublishDialog
    }
}
