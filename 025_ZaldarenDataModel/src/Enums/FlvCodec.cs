/*
 * Video codec identifiers with explicit numbers and short XML codes; the value 1 names no member.
 */
using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums
{
    public enum FlvCodec
    {
        [XmlEnum("unk")]
        Unknown = 0x0,
        [XmlEnum("sor")]
        SorensonH263 = 0x2,
        [XmlEnum("scr")]
        ScreenVideo = 0x3,
        [XmlEnum("on2")]
        On2Vp6 = 0x4,
        [XmlEnum("on2A")]
        On2Vp6WithAlpha = 0x5,
        [XmlEnum("scr2")]
        ScreenVideo2 = 0x6,
        /// <summary>
        /// The two MP4 entries are 0x2710 and 0x2711, that is 10000 and 10001, well apart from the
        /// low values.
        /// </summary>
        [XmlEnum("mp4Unk")]
        MP4_Unknown = 0x2710,
        [XmlEnum("h264")]
        MP4_H264 = 0x2711
    }
}
