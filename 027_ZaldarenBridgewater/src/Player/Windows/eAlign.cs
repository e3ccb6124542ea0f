/*
 * Horizontal alignment left, right or center; left, at 0, is the default, and center is last at 2.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Windows
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eAlign
    {
        [XmlEnum("left")]
        left,
        [XmlEnum("right")]
        right,
        [XmlEnum("center")]
        center
    }
}
