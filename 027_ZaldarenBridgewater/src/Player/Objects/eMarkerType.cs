/*
 * Marker styles; Default (0) and None (1) are separate members.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eMarkerType
    {
        /// <summary>
        /// An unset field holds Default, not None, because Default is 0.
        /// </summary>
        [XmlEnum(Name = "")]
        Default,
        [XmlEnum(Name = "none")]
        None,
        [XmlEnum(Name = "swirl")]
        Swirl,
        [XmlEnum(Name = "pulse")]
        Pulse,
        [XmlEnum(Name = "fade")]
        Fade
    }
}
