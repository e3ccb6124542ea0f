/*
 * Vertical alignment with explicit values of top 0, bottom 1 and center 2, so center is last and
 * top is the default.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eVAlign
    {
        [System.Xml.Serialization.XmlEnum("top")] top = 0,
        [System.Xml.Serialization.XmlEnum("bottom")] bottom = 1,
        [System.Xml.Serialization.XmlEnum("center")] center = 2
    }
}
