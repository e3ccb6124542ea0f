/*
 * Unknown carries no XmlEnum, so XmlSerializer writes its member name; jssvg is written as
 * "jssvg".
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eJsType
    {
        Unknown,
        [XmlEnum("jssvg")] jssvg
    }
}
