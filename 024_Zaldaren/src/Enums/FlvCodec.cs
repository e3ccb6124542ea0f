using System.Xml.Serialization;

namespace Zaldaren.Enums
{
    /// <summary>
    /// Specifies the codec to use to compress the video.
    /// </summary>
    /// <remarks>
    /// Underlying enum values obtained from the FlvProfile class
    /// </remarks>
    public enum FlvCodec
    {
        /// <summary>
        /// Unknown
        /// </summary>
        [XmlEnum("unk")]
        Unknown = 0,

        /// <summary>
        /// Sorenson H263
        /// </summary>
        [XmlEnum("sor")]
        SorensonH263 = 2,

        /// <summary>
        /// Screen Video
        /// </summary>
        [XmlEnum("scr")]
        ScreenVideo = 3,

        /// <summary>
        /// Same as On2Vp6Alpha but with alpha masking disabled.
        /// </summary>
        [XmlEnum("on2")]
        On2Vp6 = 4,

        /// <summary>
        /// On2 VP6 With Alpha
        /// </summary>
        [XmlEnum("on2A")]
        On2Vp6WithAlpha = 5,

        /// <summary>
        /// Screen Video 2
        /// </summary>
        [XmlEnum("scr2")]
        ScreenVideo2 = 6,

        /// <summary>
        /// MP4 Unknown
        /// </summary>
        [XmlEnum("mp4Unk")]
        MP4_Unknown = 10000,

        /// <summary>
        /// MP4 H264
        /// </summary>
        [XmlEnum("h264")]
        MP4_H264 = 10001
    }
}
