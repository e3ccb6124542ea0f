/*
 * Lists the media formats a media data part can have, numbered implicitly from Unknown as 0, so an
 * unset value reads as Unknown. Inserting a member anywhere but the end renumbers every later
 * member, so any number stored elsewhere would then point at a different format.
 */
namespace Zaldaren.DataModel.Package
{
    public enum MediaDataPartType
    {
        Unknown,
        Aiff,
        Midi,
        Mp3,
        MpegUrl,
        Wav,
        Wma,
        MpegAudio,
        OggAudio,
        Asx,
        Avi,
        Mpg,
        MpegVideo,
        Wmv,
        Wmx,
        Wvx,
        Quicktime,
        OggVideo,
        VC1,
        AAC,
        AIF,
        Swf,
        Flv,
        Widget,
        Frame,
        Dv,
        ThreeG,
        Bmp,
        Gif,
        Png,
        Tiff,
        Icon,
        Pcx,
        Jpeg,
        Emf,
        Wmf,
        Srt,
        Vtt,
        Sbv,
        Sub,
        Mlc,
        Svg,
        WebM,
        Xlf,
        Js
    }
}
