/*
 * Easing directions with explicit values; none is 3, not 0, so an unset field reads as easein
 * rather than none. The XML strings match the lowercase member names.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Animations
{
    /// <summary>
    /// Enumeration of constants for easingDirection.
    /// </summary>
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eEasingDirection
    {
        [System.Xml.Serialization.XmlEnum("easein")]
        easein = 0, 

        [System.Xml.Serialization.XmlEnum("easeout")]
        easeout = 1,

        [System.Xml.Serialization.XmlEnum("easeinout")]
        easeinout = 2,

        [System.Xml.Serialization.XmlEnum("none")]
        none = 3,
    }
}
