/*
 * Supplies a fixed, static list of format descriptors. The application's own XML formats have
 * their data read as a string when a snapshot is captured. Common system and image formats are
 * only detected, not read. Several names share a payload kind: Triggers, RichText and Text each
 * have two entries, and a snapshot counts a kind as present if any of its names is.
 */
using Zaldaren.Design.ThreeSixtyDegreeMedia;
using Zaldaren.Design.Triggers;
using Zaldaren.Windows.Forms.Spelling;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Zaldaren.Design.Clipboard;

// Static format metadata intentionally stays on a type with no instance dependencies.
internal sealed class ClipboardFormatsProvider : ClipboardFormatsProviderBase
{
    /// <summary>
    /// Built once and shared by every instance. Only the CreateXmlDescriptor entries get a data
    /// factory. The bitmap, metafile, image, text, HTML and file-drop entries leave it null, so
    /// snapshots never hold their data. Every name here becomes a registry key, so adding a name
    /// that matches an existing entry makes the registry constructor throw.
    /// </summary>
    private static readonly IReadOnlyList<ClipboardFormatDescriptor> KnownFormats =
    [
        // Custom clipboard data.
        CreateXmlDescriptor(
            formatName: GuideClipboardData.XmlDataFormat.Name,
            payloadKind: ClipboardPayloadKind.Guides),
        CreateXmlDescriptor(
            formatName: TriggerClipboardData.XmlDataFormat.Name,
            payloadKind: ClipboardPayloadKind.Triggers),
        CreateXmlDescriptor(
            formatName: TriggerClipboardData.XmlDataListFormat.Name,
            payloadKind: ClipboardPayloadKind.Triggers),
        CreateXmlDescriptor(
            formatName: ShapeClipboardData.XmlDataFormat.Name,
            payloadKind: ClipboardPayloadKind.Shapes),
        CreateXmlDescriptor(
            formatName: SlideClipboardData.XmlDataFormat.Name,
            payloadKind: ClipboardPayloadKind.Slides),
        CreateXmlDescriptor(
            formatName: SubSlideClipboardData.XmlDataFormat.Name,
            payloadKind: ClipboardPayloadKind.SubSlides),
        CreateXmlDescriptor(
            formatName: SceneClipboardData.XmlDataFormat.Name,
            payloadKind: ClipboardPayloadKind.Scenes),
        CreateXmlDescriptor(
            formatName: LayoutClipboardData.XmlDataFormat.Name,
            payloadKind: ClipboardPayloadKind.Layouts),
        CreateXmlDescriptor(
            formatName: MasterSlideClipboardData.XmlDataFormat.Name,
            payloadKind: ClipboardPayloadKind.MasterSlides),
        CreateXmlDescriptor(
            formatName: ThreeSixtyDegreeMediaClipboardData.XmlDataFormat.Name,
            payloadKind: ClipboardPayloadKind.ThreeSixtyDegreeMedia),
        CreateXmlDescriptor(
            formatName: HyperlinkClipboardData.XmlDataFormat.Name,
            payloadKind: ClipboardPayloadKind.Hyperlinks),
        CreateXmlDescriptor(
            formatName: VariablesClipboardData.XmlDataFormat.Name,
            payloadKind: ClipboardPayloadKind.Variables),

        // Common clipboard formats.
        new ClipboardFormatDescriptor(
            DataFormats.Bitmap,
            ClipboardPayloadKind.Bitmap),
        new ClipboardFormatDescriptor(
            DataFormats.Tiff,
            ClipboardPayloadKind.Tiff),
        new ClipboardFormatDescriptor(
            DataFormats.EnhancedMetafile,
            ClipboardPayloadKind.EnhancedMetafile),
        new ClipboardFormatDescriptor(
            DataFormats.MetafilePict,
            ClipboardPayloadKind.MetafilePict),
        new ClipboardFormatDescriptor(
            "PNG",
            ClipboardPayloadKind.Png),
        new ClipboardFormatDescriptor(
            "JFIF",
            ClipboardPayloadKind.Jfif),
        new ClipboardFormatDescriptor(
            "GIF",
            ClipboardPayloadKind.Gif),
        new ClipboardFormatDescriptor(
            "image/svg+xml",
            ClipboardPayloadKind.Svg),
        new ClipboardFormatDescriptor(
            DataFormats.Rtf,
            ClipboardPayloadKind.RichText),
        new ClipboardFormatDescriptor(
            RichTextBoxEx.CF_RTFNOOBJS,
            ClipboardPayloadKind.RichText),
        new ClipboardFormatDescriptor(
            DataFormats.UnicodeText,
            ClipboardPayloadKind.Text),
        new ClipboardFormatDescriptor(
            DataFormats.Text,
            ClipboardPayloadKind.Text),
        new ClipboardFormatDescriptor(
            DataFormats.Html,
            ClipboardPayloadKind.Html),
        new ClipboardFormatDescriptor(
            DataFormats.FileDrop,
            ClipboardPayloadKind.FileDrop)
    ];

    /// <summary>
    /// Returns the same shared list on every call.
    /// </summary>
    public override IReadOnlyList<ClipboardFormatDescriptor> GetFormats() => KnownFormats;
}
