/*
 * Lists the comparison operators a condition can name, each serialized under its member name.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Conditions
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eCompareOp
    {
        [XmlEnum("eq")]
        eq,
        [XmlEnum("gt")]
        gt,
        [XmlEnum("lt")]
        lt,
        [XmlEnum("gte")]
        gte,
        [XmlEnum("lte")]
        lte,
        /// <summary>
        /// noteq is 5, and iceq and icneq follow at 6 and 7, after the ordering operators.
        /// </summary>
        [XmlEnum("noteq")]
        noteq,
        [XmlEnum("iceq")]
        iceq,
        [XmlEnum("icneq")]
        icneq
    }
}
