/*
 * Text direction written as "rtl" or "ltr"; rtl is declared first, so it is 0 and the default.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Common
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eTextDirection
    {
        [System.Xml.Serialization.XmlEnum("rtl")] rtl,
        [System.Xml.Serialization.XmlEnum("ltr")] ltr
    }
}
