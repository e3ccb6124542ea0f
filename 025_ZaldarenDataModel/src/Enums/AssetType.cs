/*
 * Identifies the format of a media asset, such as an image, audio, video or caption file, among
 * others. Each member has an XmlEnum name for XML and a Description holding a dotted extension.
 * Only some members also carry a FileNameFilter, a string in the "label|patterns" form that
 * Windows file dialog filters use. Members without one, such as Exif, Icon and the audio formats,
 * get no filter entry from this attribute.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using Zaldaren.DataModel.Attributes;

namespace Zaldaren.DataModel.Enums
{
    public enum AssetType
    {
        /// <summary>
        /// Unknown is 0, so a field that is never assigned reads as Unknown.
        /// </summary>
        [XmlEnum("unk")]
        [Description(".unknown")]
        Unknown = 0,

        [FileNameFilter("Windows Bitmap (*.bmp)|*.bmp")]
        [XmlEnum("bmp")]
        [Description(".bmp")]
        Bmp = 1,

        [FileNameFilter("Windows Enhanced Metafile (*.emf)|*.emf")]
        [XmlEnum("emf")]
        [Description(".emf")]
        Emf = 2,

        [XmlEnum("exif")]
        [Description(".exif")]
        Exif = 3,

        /// <summary>
        /// The Gif filter accepts .gfa as well as .gif, while the Description names only .gif.
        /// </summary>
        [FileNameFilter("Graphics Interchange Format (*.gif;*.gfa)|*.gif;*.gfa")]
        [XmlEnum("gif")]
        [Description(".gif")]
        Gif = 4,

        [XmlEnum("ico")]
        [Description(".ico")]
        Icon = 5,

        /// <summary>
        /// One filter can cover several extensions separated by semicolons: this one accepts .jpg,
        /// .jpeg, .jfif and .jpe, while the Description gives only .jpg.
        /// </summary>
        [FileNameFilter("JPEG File Interchange Format (*.jpg;*.jpeg;*.jfif;*.jpe)|*.jpg;*.jpeg;*.jfif;*.jpe")]
        [XmlEnum("jpg")]
        [Description(".jpg")]
        Jpeg = 6,

        [FileNameFilter("Portable Network Graphics (*.png)|*.png")]
        [XmlEnum("png")]
        [Description(".png")]
        Png = 7,

        [FileNameFilter("Tag Image File Format (*.tif;*.tiff)|*.tif;*.tiff")]
        [XmlEnum("tiff")]
        [Description(".tiff")]
        Tiff = 8,

        [FileNameFilter("WebM Video File Format (*.webm)|*.webm")]
        [XmlEnum("webm")]
        [Description(".webm")]
        WebM = 9,

        [FileNameFilter("Windows Metafile (*.wmf)|*.wmf")]
        [XmlEnum("wmf")]
        [Description(".wmf")]
        Wmf = 10,

        [XmlEnum("wma")]
        [Description(".wma")]
        Wma = 11,

        [XmlEnum("mp3")]
        [Description(".mp3")]
        Mp3 = 12,

        [XmlEnum("wav")]
        [Description(".wav")]
        Wav = 13,

        [XmlEnum("m4a")]
        [Description(".m4a")]
        M4a = 14,

        [XmlEnum("aac")]
        [Description(".aac")]
        AAC = 15,

        [XmlEnum("aiff")]
        [Description(".aiff")]
        AIFF = 16,

        [XmlEnum("aif")]
        [Description(".aif")]
        AIF = 17,

        [XmlEnum("ogg")]
        [Description(".ogg")]
        OGG = 18,

        [FileNameFilter("Macromedia Flash (*.swf)|*.swf")]
        [XmlEnum("swf")]
        [Description(".swf")]
        Swf = 19,

        [FileNameFilter("Flash Video (*.flv)|*.flv")]
        [XmlEnum("flv")]
        [Description(".flv")]
        Flv = 20,

        /// <summary>
        /// Mp4 and Mpg carry identical filter text, so a file ending in .mp4 or .mpg matches both
        /// entries.
        /// </summary>
        [FileNameFilter("MPEG Files (*.mpg; *.mpe; *.mpeg; *.m1v; *.m2v; *.m4v; *.mp4)|*.mpg;*.mpe;*.mpeg;*.m1v;*.m2v;*.m4v;*.mp4")]
        [XmlEnum("mp4")]
        [Description(".mp4")]
        Mp4 = 21,

        [XmlEnum("widget")]
        [Description(".widget")]
        Widget = 22,

        [XmlEnum("frame")]
        [Description(".frame")]
        Frame = 23,

        [FileNameFilter("AVI Files (*.avi)|*.avi;")]
        [XmlEnum("avi")]
        [Description(".avi")]
        Avi = 24,

        [FileNameFilter("Windows Media Files (*.wmv; *.asf)|*.wmv;*.asf;")]
        [XmlEnum("wmv")]
        [Description(".wmv")]
        Wmv = 25,

        [FileNameFilter("QuickTime Files (*.mov; *.qt)|*.mov;*.qt;")]
        [XmlEnum("mov")]
        [Description(".mov")]
        Mov = 26,

        [FileNameFilter("MPEG Files (*.mpg; *.mpe; *.mpeg; *.m1v; *.m2v; *.m4v; *.mp4)|*.mpg;*.mpe;*.mpeg;*.m1v;*.m2v;*.m4v;*.mp4")]
        [XmlEnum("mpg")]
        [Description(".mpg")]
        Mpg = 27,

        [FileNameFilter("Digital Video Files (*.dv)|*.dv;")]
        [XmlEnum("dv")]
        [Description(".dv")]
        Dv = 28,

        /// <summary>
        /// The XmlEnum name "threeG" differs from the Description ".3gp", and the filter also
        /// admits .3g2.
        /// </summary>
        [FileNameFilter("3G Video Files (*.3gp; *.3g2)|*.3gp;*.3g2")]
        [XmlEnum("threeG")]
        [Description(".3gp")]
        ThreeG = 29,

        /// <summary>
        /// From Srt to the end of the list, no member has a FileNameFilter.
        /// </summary>
        [XmlEnum("srt")]
        [Description(".srt")]
        Srt = 30,

        [XmlEnum("vtt")]
        [Description(".vtt")]
        Vtt = 31,

        [XmlEnum("sbv")]
        [Description(".sbv")]
        Sbv = 32,

        [XmlEnum("sub")]
        [Description(".sub")]
        Sub = 33,

        [XmlEnum("mlc")]
        [Description(".mlc")]
        Mlc = 34,

        [XmlEnum("svg")]
        [Description(".svg")]
        Svg = 35,

        [XmlEnum("xlf")]
        [Description(".xlf")]
        Xlf = 36,

        [XmlEnum("js")]
        [Description(".js")]
        Js = 37,
    }
}
