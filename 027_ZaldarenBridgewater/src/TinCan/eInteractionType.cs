/*
 * Lists nine interaction kinds whose XmlEnum names give the text XmlSerializer reads and writes,
 * such as true-false for truefalse; the enum also names a custom Newtonsoft converter type.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.TinCan
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eInteractionType
    {
        [XmlEnum("true-false")]
        truefalse,
        [XmlEnum("choice")]
        choice,
        [XmlEnum("fill-in")]
        fillin,
        [XmlEnum("likert")]
        likert,
        [XmlEnum("matching")]
        matching,
        [XmlEnum("performance")]
        performance,
        /// <summary>
        /// The XML name is sequencing, not the member name sequence.
        /// </summary>
        [XmlEnum("sequencing")]
        sequence,
        [XmlEnum("numeric")]
        numeric,
        [XmlEnum("other")]
        other
    }
}
