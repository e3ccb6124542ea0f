/*
 * Title layout written as "wrap" or "truncate"; wrap is 0, so it is the default.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Frame
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eTitleLayout
    {
        [System.Xml.Serialization.XmlEnum("wrap")]
        wrap,

        [System.Xml.Serialization.XmlEnum("truncate")]
        truncate
    }
}
