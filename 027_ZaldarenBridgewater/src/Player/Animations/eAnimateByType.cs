/*
 * Animate-by units written as the lowercase strings none, letter, word or paragraph; none is 0, so
 * an unset value means none.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Animations
{
    /// <summary>
    /// Enumeration of animateBy type constants.
    /// </summary>
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eAnimateByType
    {
        [System.Xml.Serialization.XmlEnum("none")]
        none,

        [System.Xml.Serialization.XmlEnum("letter")]
        letter,

        [System.Xml.Serialization.XmlEnum("word")]
        word,

        [System.Xml.Serialization.XmlEnum("paragraph")]
        paragraph
    }
}
