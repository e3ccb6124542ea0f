/*
 * Line cap styles numbered 1, 2 and 4, serialized as their lowercase names.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects.Data
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eLineCapType
    {
        /// <summary>
        /// Starting at 1 leaves 0, the default, matching no cap.
        /// </summary>
        [XmlEnum("square")]
        square = 1,
        [XmlEnum("flat")]
        flat = 2,
        [XmlEnum("round")]
        round = 4
    }
}
