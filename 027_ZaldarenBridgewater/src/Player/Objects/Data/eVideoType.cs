/*
 * Lists video source kinds, written in XML under their lowercase names; flv, at 0, is the default.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects.Data
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eVideoType
    {
        [XmlEnum(Name = "flv")]
        flv,
        [XmlEnum(Name = "swf")]
        swf,
        [XmlEnum(Name = "mp4")]
        mp4,
        [XmlEnum(Name = "youtube")]
        youtube,
        /// <summary>
        /// A value read as a number follows this order: hls is 4, webm is 5 and External is 6.
        /// </summary>
        [XmlEnum(Name = "hls")]
        hls,
        [XmlEnum(Name = "webm")]
        webm,
        /// <summary>The source file published as it is, in whatever format it came.</summary>
        [XmlEnum(Name = "external")]
        External
    }
}
