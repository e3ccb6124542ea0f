/*
 * Answer statuses correct, incorrect and neutral; correct, at 0, is what an unset field holds.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Quizzing
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eStatusType
    {
        [XmlEnum(Name = "correct")]
        correct,
        [XmlEnum(Name = "incorrect")]
        incorrect,
        [XmlEnum(Name = "neutral")]
        neutral
    }
}
