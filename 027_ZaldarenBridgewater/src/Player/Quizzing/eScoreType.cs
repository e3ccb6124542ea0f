/*
 * Score sources quiz and variable; quiz, at 0, is the default.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Quizzing
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eScoreType
    {
        [XmlEnum("quiz")]
        quiz,
        [XmlEnum("variable")]
        variable
    }
}
