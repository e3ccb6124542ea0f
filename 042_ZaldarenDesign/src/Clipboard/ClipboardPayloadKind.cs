namespace Zaldaren.Design.Clipboard
{
    /// <summary>
    /// Kinds of content the clipboard can hold.
    /// </summary>
    public enum ClipboardPayloadKind
    {
        // Internal Zaldaren payloads (place these first for clarity)
        Unknown = 0,
        Guides,
        Triggers,
        Shapes,
        Slides,
        SubSlides,
        TableCells,
        Scenes,
        Layouts,
        MasterSlides,
        ThreeSixtyDegreeMedia,
        Hyperlinks,
        Variables,

        // Images
        Bitmap,
        Tiff,
        EnhancedMetafile,
        MetafilePict,

        // --- Media-based Image Formats (Custom) ---
        Png,
        Jfif,
        Gif,
        Svg,

        // Text formats
        RichText,
        Text,
        Html,

        // OLE / file formats
        FileDrop,        // file drop list
    }
}
