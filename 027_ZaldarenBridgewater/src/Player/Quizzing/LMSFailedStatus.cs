/*
 * Lists failed, incomplete and Unknown, each written in lowercase; failed, at 0, is the default
 * and Unknown is 2.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Quizzing
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum LMSFailedStatus
    {
        [XmlEnum(Name = "failed")]
        failed,
        [XmlEnum(Name = "incomplete")]
        incomplete,
        [XmlEnum(Name = "unknown")]
        Unknown
    }
}
