/*
 * Variable types num, str, boolean and stringL10nRef; the first two are written as "number" and
 * "string".
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eVarType
    {
        [XmlEnum("number")]
        num,
        [XmlEnum("string")]
        str,
        [XmlEnum("boolean")]
        boolean,
        /// <summary>
        /// stringL10nRef is 3.
        /// </summary>
        [XmlEnum("stringL10nRef")]
        stringL10nRef
    };
}
