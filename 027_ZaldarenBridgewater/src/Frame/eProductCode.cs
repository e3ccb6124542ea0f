/*
 * Product codes serialised as two-letter strings or "undefined". Undefined is declared last, so
 * the default value 0 is the first code rather than Undefined.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Frame
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eProductCode
    {
        [System.Xml.Serialization.XmlEnum("en")]
        Engage,

        [System.Xml.Serialization.XmlEnum("ap")]
        Presenter,

        [System.Xml.Serialization.XmlEnum("qm")]
        Quizmaker,

        [System.Xml.Serialization.XmlEnum("sl")]
        Storyline,

        [System.Xml.Serialization.XmlEnum("undefined")]
        Undefined
    }
}
