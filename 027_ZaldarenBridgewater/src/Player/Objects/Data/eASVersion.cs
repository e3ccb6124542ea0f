/*
 * Two-value enum whose members serialize to XML as "2" and "3", with a custom JSON converter
 * attached.
 */
using Newtonsoft.Json;
using System.Xml.Serialization;

using Zaldaren.Bridgewater.Serialization.Json.Converters;

namespace Zaldaren.Bridgewater.Player.Objects.Data
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eASVersion
    {
        [XmlEnum("2")]
        as2,

        [XmlEnum("3")]
        as3,
    }
}
