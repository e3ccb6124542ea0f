/*
 * Float directions with values 19 and 20; zero names no member.
 */
using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums
{
    public enum FloatDirection
    {
        [XmlEnum("asc")]
        Ascend = 19,
        [XmlEnum("des")]
        Descend = 20,
    }
}
