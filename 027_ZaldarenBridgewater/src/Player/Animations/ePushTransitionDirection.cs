/*
 * Lists push directions plus none, each with a lowercase XML name.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Animations
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum ePushTransitionDirection  
    {
        /// <summary>
        /// Name = is the same setting as the positional form used below; none, at 0, is the
        /// default.
        /// </summary>
        [XmlEnum(Name = "none")]
        none,
        [XmlEnum("left")]
        left,
        [XmlEnum("right")]
        right,
        [XmlEnum("up")]
        up,
        [XmlEnum("down")]
        down
    }
}
