/*
 * Line scale modes numbered 1 to 4, so 0 matches none of them.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects.Data
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eLineScaleMode
    {
        [XmlEnum("normal")]
        normal = 1,
        [XmlEnum("none")]
        none = 2,
        /// <summary>
        /// horizontal and vertical are written as "horz" and "vert", not under their member names.
        /// </summary>
        [XmlEnum("horz")]
        horizontal = 3,
        [XmlEnum("vert")]
        vertical = 4,
    }
}
