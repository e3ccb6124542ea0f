/*
 * Pass statuses pass, complete, UnKnown and Known, numbered 0 to 3; pass is the default.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Quizzing
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum ePassStatus
    {
        [XmlEnum(Name = "pass")]
        pass,
        [XmlEnum(Name = "complete")]
        complete,
        /// <summary>
        /// The same status is spelled Unknown in LMSPassedStatus.
        /// </summary>
        [XmlEnum(Name = "unknown")]
        UnKnown,
        [XmlEnum(Name = "known")]
        Known
    }
}
