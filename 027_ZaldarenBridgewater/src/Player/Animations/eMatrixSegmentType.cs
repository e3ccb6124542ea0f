/*
 * Lists matrix segment kinds, each written in XML under its own member name.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Animations
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eMatrixSegmentType
    {
        [XmlEnum("position")]
        position,
        [XmlEnum("rotation")]
        rotation,
        [XmlEnum("scale")]
        scale,
        [XmlEnum("skew")]
        skew,
        /// <summary>
        /// identity is 4, so the default value is position.
        /// </summary>
        [XmlEnum("identity")]
        identity
    }
}
