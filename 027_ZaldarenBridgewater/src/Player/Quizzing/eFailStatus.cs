/*
 * Fail statuses fail, incomplete, UnKnown and Known, numbered 0 to 3.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Quizzing
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eFailStatus
    {
        [XmlEnum(Name = "fail")]
        fail,
        [XmlEnum(Name = "incomplete")]
        incomplete,
        /// <summary>
        /// Spelled UnKnown, unlike Unknown in LMSFailedStatus, so Enum.Parse without ignoreCase
        /// will not match a name across the two.
        /// </summary>
        [XmlEnum(Name = "unknown")]
        UnKnown,
        [XmlEnum(Name = "known")]
        Known
    }
}
