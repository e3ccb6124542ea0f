/*
 * Lists all and viewed, each under its own name; all, at 0, is the default.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Quizzing
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eSubmitUnansweredType
    {
        [XmlEnum("all")]
        all,
        [XmlEnum("viewed")]
        viewed
    }    
}
