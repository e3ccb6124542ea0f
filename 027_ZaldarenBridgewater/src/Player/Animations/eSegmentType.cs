/*
 * Lists the segment kinds quadratic, cubic and line, serialized under those names.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Animations
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eSegmentType
    {
        /// <summary>
        /// quadratic is 0 and so the default.
        /// </summary>
        [XmlEnum("quadratic")]
        quadratic,
        [XmlEnum("cubic")]
        cubic,
        [XmlEnum("line")]
        line
    }
}
