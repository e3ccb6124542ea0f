/*
 * Review scopes all and incorrectonly, each under its own name; all, at 0, is the default.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Quizzing
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eReviewType
    {
        [XmlEnum(Name = "all")]
        all,
        [XmlEnum(Name = "incorrectonly")]
        incorrectonly
    }
}
