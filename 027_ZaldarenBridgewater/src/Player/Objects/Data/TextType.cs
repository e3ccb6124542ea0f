using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects.Data
{
    /// <summary>
    /// plaintext is the only member whose name differs from its text; it is written as "string".
    /// </summary>
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum TextType
    {
        [XmlEnum(Name = "vartext")]
        vartext,
        [XmlEnum(Name = "vectortext")]
        vectortext,
        [XmlEnum(Name = "richvartext")]
        richvartext,
        [XmlEnum(Name = "acctext")]
        acctext,
        [XmlEnum(Name = "hiddentext")]
        hiddentext,
        [XmlEnum(Name = "string")]
        plaintext
    }
}
