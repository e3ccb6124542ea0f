/*
 * Max score kinds all (0, the default) and partial (1).
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Quizzing
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eMaxScoreType
    {
        [XmlEnum("all")]
        all,
        /// <summary>
        /// The @ is identifier syntax only; the member's name is partial.
        /// </summary>
        [XmlEnum("partial")]
        @partial
    }
}
