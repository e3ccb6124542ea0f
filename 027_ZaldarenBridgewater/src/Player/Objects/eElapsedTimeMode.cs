/*
 * Elapsed time modes normal, pause and ignore, each under its own name; normal is 0 and the
 * default.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eElapsedTimeMode
    {
        [XmlEnum("normal")]
        normal,
        [XmlEnum("pause")]
        pause,
        [XmlEnum("ignore")]
        ignore
    }
}
