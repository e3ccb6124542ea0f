/*
 * Mask effect kinds written by their XmlEnum strings; entrance is 0 and the default.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Animations
{
    /// <summary>
    /// Enumeration of constants for maskEffectType.
    /// </summary>
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eMaskEffectType
    {
        [System.Xml.Serialization.XmlEnum("entrance")]
        entrance, 

        [System.Xml.Serialization.XmlEnum("exit")]
        exit,
        /// <summary>
        /// Later members use PascalCase names; only the XmlEnum text matters for files.
        /// </summary>
        [XmlEnum("show")]
        Show,
        [XmlEnum("hide")]
        Hide,
        [XmlEnum("add")]
        Add,
        [XmlEnum("remove")]
        Remove,
        [XmlEnum("reveal")]
        Reveal,
        [XmlEnum("conceal")]
        Conceal,
        /// <summary>
        /// Serialised in camel case as "fillBlockLeft", unlike the all-lowercase strings above.
        /// </summary>
        [XmlEnum("fillBlockLeft")]
        FillBlockLeft
    }

}
