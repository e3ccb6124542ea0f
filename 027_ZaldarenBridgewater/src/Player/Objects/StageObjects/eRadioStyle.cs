/*
 * Radio button styles normal and likert, serialized as those words; normal is 0 and the default.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects.StageObjects
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eRadioStyle
    {
        [XmlEnum(Name = "normal")]
        normal,
        [XmlEnum(Name = "likert")]
        likert
    }
}
