/*
 * Names every kind of asset the program tracks, with single file formats first and broader kinds
 * such as libraries, timelines and encoded video after them. Each member pairs an XML code from
 * XmlEnum with a dotted extension from Description. Members that can be picked from disk also
 * carry a FileNameFilter string in the display text|patterns form of a file dialog filter. Numbers
 * are implicit and follow declaration order, so inserting a member moves every member after it.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using Zaldaren.DataModel.Attributes;

namespace Zaldaren.Enums;

public enum AssetType
{
    /// <summary>
    /// Unknown is 0, so an unset AssetType reads as Unknown; its Description ".unknown" is not a
    /// real extension.
    /// </summary>
    [XmlEnum("unk")]
    [Description(".unknown")]
    Unknown,

    /// <summary>
    /// Only members with a FileNameFilter get a filter entry; Exif, Icon, Wma to OGG, Widget, Frame
    /// and every member from Srt on have none.
    /// </summary>
    [FileNameFilter("Windows Bitmap (*.bmp)|*.bmp")]
    [XmlEnum("bmp")]
    [Description(".bmp")]
    Bmp,

    [FileNameFilter("Windows Enhanced Metafile (*.emf)|*.emf")]
    [XmlEnum("emf")]
    [Description(".emf")]
    Emf,

    [XmlEnum("exif")]
    [Description(".exif")]
    Exif,

    /// <summary>
    /// The filter admits *.gfa as well as *.gif, while the Description keeps the single ".gif".
    /// </summary>
    [FileNameFilter("Graphics Interchange Format (*.gif;*.gfa)|*.gif;*.gfa")]
    [XmlEnum("gif")]
    [Description(".gif")]
    Gif,

    [XmlEnum("ico")]
    [Description(".ico")]
    Icon,

    /// <summary>
    /// One filter covers four JPEG extensions, while the XML code and Description both use the
    /// short jpg form.
    /// </summary>
    [FileNameFilter("JPEG File Interchange Format (*.jpg;*.jpeg;*.jfif;*.jpe)|*.jpg;*.jpeg;*.jfif;*.jpe")]
    [XmlEnum("jpg")]
    [Description(".jpg")]
    Jpeg,

    [FileNameFilter("Portable Network Graphics (*.png)|*.png")]
    [XmlEnum("png")]
    [Description(".png")]
    Png,

    [FileNameFilter("Tag Image File Format (*.tif;*.tiff)|*.tif;*.tiff")]
    [XmlEnum("tiff")]
    [Description(".tiff")]
    Tiff,

    [FileNameFilter("WebM Video File Format (*.webm)|*.webm")]
    [XmlEnum("webm")]
    [Description(".webm")]
    WebM,

    [FileNameFilter("Windows Metafile (*.wmf)|*.wmf")]
    [XmlEnum("wmf")]
    [Description(".wmf")]
    Wmf,

    [XmlEnum("wma")]
    [Description(".wma")]
    Wma,

    [XmlEnum("mp3")]
    [Description(".mp3")]
    Mp3,

    [XmlEnum("wav")]
    [Description(".wav")]
    Wav,

    [XmlEnum("m4a")]
    [Description(".m4a")]
    M4a,

    [XmlEnum("aac")]
    [Description(".aac")]
    AAC,

    [XmlEnum("aiff")]
    [Description(".aiff")]
    AIFF,

    /// <summary>
    /// AIFF and AIF are separate members with their own codes, so the two spellings of the
    /// extension stay distinct when saved.
    /// </summary>
    [XmlEnum("aif")]
    [Description(".aif")]
    AIF,

    [XmlEnum("ogg")]
    [Description(".ogg")]
    OGG,

    [FileNameFilter("Macromedia Flash (*.swf)|*.swf")]
    [XmlEnum("swf")]
    [Description(".swf")]
    Swf,

    [FileNameFilter("Flash Video (*.flv)|*.flv")]
    [XmlEnum("flv")]
    [Description(".flv")]
    Flv,

    /// <summary>
    /// Mp4 and Mpg carry the identical MPEG filter text, so "*.mp4" and "*.mpg" each appear under
    /// both members; they differ only in XML code and Description.
    /// </summary>
    [FileNameFilter("MPEG Files (*.mpg; *.mpe; *.mpeg; *.m1v; *.m2v; *.m4v; *.mp4)|*.mpg;*.mpe;*.mpeg;*.m1v;*.m2v;*.m4v;*.mp4")]
    [XmlEnum("mp4")]
    [Description(".mp4")]
    Mp4,

    [XmlEnum("widget")]
    [Description(".widget")]
    Widget,

    [XmlEnum("frame")]
    [Description(".frame")]
    Frame,

    [FileNameFilter("AVI Files (*.avi)|*.avi;")]
    [XmlEnum("avi")]
    [Description(".avi")]
    Avi,

    [FileNameFilter("Windows Media Files (*.wmv; *.asf)|*.wmv;*.asf;")]
    [XmlEnum("wmv")]
    [Description(".wmv")]
    Wmv,

    [FileNameFilter("QuickTime Files (*.mov; *.qt)|*.mov;*.qt;")]
    [XmlEnum("mov")]
    [Description(".mov")]
    Mov,

    [FileNameFilter("MPEG Files (*.mpg; *.mpe; *.mpeg; *.m1v; *.m2v; *.m4v; *.mp4)|*.mpg;*.mpe;*.mpeg;*.m1v;*.m2v;*.m4v;*.mp4")]
    [XmlEnum("mpg")]
    [Description(".mpg")]
    Mpg,

    [FileNameFilter("Digital Video Files (*.dv)|*.dv;")]
    [XmlEnum("dv")]
    [Description(".dv")]
    Dv,
        
    /// <summary>
    /// The XML code is "threeG" and the Description is ".3gp"; the filter also admits ".3g2", which
    /// no Description names.
    /// </summary>
    [FileNameFilter("3G Video Files (*.3gp; *.3g2)|*.3gp;*.3g2")]
    [XmlEnum("threeG")]
    [Description(".3gp")]
    ThreeG,

    [XmlEnum("srt")]
    [Description(".srt")]
    Srt,

    [XmlEnum("vtt")]
    [Description(".vtt")]
    Vtt,

    [XmlEnum("sbv")]
    [Description(".sbv")]
    Sbv,

    [XmlEnum("sub")]
    [Description(".sub")]
    Sub,

    [XmlEnum("mlc")]
    [Description(".mlc")]
    Mlc,

    [XmlEnum("svg")]
    [Description(".svg")]
    Svg,

    [XmlEnum("xlf")]
    [Description(".xlf")]
    Xlf,

    [XmlEnum("js")]
    [Description(".js")]
    Js,

    [XmlEnum("obj")]
    [Description(".obj")]
    Obj,

    /// <summary>
    /// The saved code and the Description text are separate strings for this member. Any lookup by
    /// code and any lookup by extension must each use their own string.
    /// </summary>
    [XmlEnum("gltf")]
    [Description(".gltf")]
    Gltf,

    [XmlEnum("glb")]
    [Description(".glb")]
    Glb,

    [XmlEnum("3mf")]
    [Description(".3mf")]
    ThreeMf,

    [XmlEnum("ply")]
    [Description(".ply")]
    Ply,

    [XmlEnum("stl")]
    [Description(".stl")]
    Stl,

    // The kinds of asset that are no single file format; they follow the formats so that the
    // numbers above keep their places.

    [XmlEnum("audio")]
    [Description(".mp3")]
    Audio,

    /// <summary>
    /// Video, VideoFile, LargeMedia, the members from Timeline to Unsupported, and
    /// EncodedEvolveVideo have no Description attribute at all.
    /// </summary>
    [XmlEnum("video")]
    Video,

    [XmlEnum("videoFile")]
    VideoFile,

    /// <summary>
    /// LargeMp4, Html5Movie and EncodedVideo reuse Mp4's ".mp4" Description, and Audio reuses Mp3's
    /// ".mp3", so a Description alone does not identify one member.
    /// </summary>
    [XmlEnum("largeMp4")]
    [Description(".mp4")]
    LargeMp4,

    [XmlEnum("largeMedia")]
    LargeMedia,

    [XmlEnum("html5Movie")]
    [Description(".mp4")]
    Html5Movie,

    [XmlEnum("html")]
    [Description(".html")]
    HtmlDocument,

    [XmlEnum("timeline")]
    Timeline,

    [XmlEnum("slide")]
    Slide,

    [XmlEnum("teletext")]
    TeleText,

    [XmlEnum("assetsLibrary")]
    AssetsLibrary,

    [XmlEnum("contentLibrary")]
    ContentLibrary,

    [XmlEnum("genericAnimationContent")]
    GenericAnimationContent,

    // A file of some other kind than media, and a media file the program cannot import.
    [XmlEnum("other")]
    Other,

    [XmlEnum("unsupported")]
    Unsupported,

    // A video that the video editor encoded: as MP4, or in the editor's own format.
    [XmlEnum("encodedVideo")]
    [Description(".mp4")]
    EncodedVideo,

    [XmlEnum("encodedEvolveVideo")]
    EncodedEvolveVideo,

}
