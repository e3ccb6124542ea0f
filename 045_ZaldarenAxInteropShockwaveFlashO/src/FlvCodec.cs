/*
 * Defines video codec kinds, each with a numeric value and the short text that XmlSerializer
 * writes and reads for it.
 */
using System.IO.Compression;
using System.Xml.Serialization;

namespace Zaldaren.AxInterop.ShockwaveFlashObjects
{
    //we need to keep these enum XmlEnum names for serialization

    public enum FlvCodec
    {
        /// <summary>
        /// Member names and numbers can change without altering the serialized XML, because only
        /// these strings appear there.
        /// </summary>
        [XmlEnum("unk")]
        Unknown = 0,

        [XmlEnum("sor")]
        SorensonH263 = 2,

        [XmlEnum("scr")]
        ScreenVideo = 3,

        [XmlEnum("on2")]
        On2Vp6 = 4,

        [XmlEnum("on2A")]
        On2Vp6WithAlpha = 5,

        [XmlEnum("scr2")]
        ScreenVideo2 = 6,

        [XmlEnum("mp4Unk")]
        MP4_Unknown = 10000,

        [XmlEnum("h264")]
        MP4_H264 = 10001
    }
}
