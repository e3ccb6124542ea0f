/*
 * Value source kinds, ten members from num to stringL10nRef.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eValueType
    {
        /// <summary>
        /// num, str and boolean are written as "number", "string" and "boolean" and hold 0 to 2, as
        /// in eVarType, but stringL10nRef is 9 here and 3 there, so convert between the two by
        /// name.
        /// </summary>
        [XmlEnum("number")]
        num,
        [XmlEnum("string")]
        str,
        [XmlEnum("boolean")]
        boolean,
        [XmlEnum("var")]
        var,
        [XmlEnum("property")]
        property,
        [XmlEnum("actparam")]
        actparam,
        [XmlEnum("valueref")]
        valueref,
        [XmlEnum("param")]
        param,
        [XmlEnum("varpointer")]
        varpointer,
        [XmlEnum("stringL10nRef")]
        stringL10nRef
    };
}
