/*
 * Background kinds, from fill (0, the default) to vector (3).
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eBgType
    {
        [XmlEnum("fill")]
        fill,
        /// <summary>
        /// image is written and read as "swf"; in XML the text "image" names no member.
        /// </summary>
        [XmlEnum("swf")]
        image,
        [XmlEnum("emf")]
        emf,
        [XmlEnum("vector")]
        vector
    }
}
