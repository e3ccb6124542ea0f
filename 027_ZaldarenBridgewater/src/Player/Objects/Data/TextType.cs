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
        plaintext,

        // Other names the callers give the types: text drawn as vector shapes, plain text,
        // variable text, accessible text, and text drawn into the object's colour fill, whose own
        // text is hidden.
        [XmlEnum(Name = "vectortext")]
        Vector = vectortext,
        [XmlEnum(Name = "vectortext")]
        VectorText = vectortext,
        [XmlEnum(Name = "string")]
        Text = plaintext,
        [XmlEnum(Name = "vartext")]
        VarText = vartext,
        [XmlEnum(Name = "vartext")]
        Variable = vartext,
        [XmlEnum(Name = "acctext")]
        Unicode = acctext,
        [XmlEnum(Name = "hiddentext")]
        ColorFill = hiddentext,

        /// <summary>Text drawn into images (its own value: nothing above shares it).</summary>
        [XmlEnum(Name = "image")]
        Image = plaintext + 1
    }
}
