/*
 * Lists passed, completed and Unknown, each written in lowercase; passed, at 0, is the default and
 * Unknown is 2.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Quizzing
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum LMSPassedStatus
    {    
        [XmlEnum(Name = "passed")]
        passed,
        [XmlEnum(Name = "completed")]
        completed,
        [XmlEnum(Name = "unknown")]
        Unknown
    }
}
