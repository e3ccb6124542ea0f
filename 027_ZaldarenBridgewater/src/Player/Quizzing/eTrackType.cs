/*
 * Tracking kinds quiz, survey, view and action, numbered 0 to 3 and written under their member
 * names.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Quizzing
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eTrackType
    { 
        [XmlEnum(Name = "quiz")]
        quiz,
        [XmlEnum(Name = "survey")]
        survey,
        [XmlEnum(Name = "view")]
        view,
        [XmlEnum(Name = "action")]
        action
    }
}
