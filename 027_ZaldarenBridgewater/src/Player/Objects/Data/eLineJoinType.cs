/*
 * Line join styles, serialized as lowercase names.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects.Data
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eLineJoinType
    {
        /// <summary>
        /// The values 8, 16 and 32 lie clear of eLineCapType's 1, 2 and 4: a round cap plus a miter
        /// join is 4 + 32 = 36, and both can still be read back from it.
        /// </summary>
        [XmlEnum("round")]
        round = 8,
        [XmlEnum("bevel")]
        bevel = 16,
        [XmlEnum("miter")]
        miter = 32
    }
}
