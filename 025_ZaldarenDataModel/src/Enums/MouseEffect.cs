/*
 * Mouse effect choice: None (0) or Effect1 to Effect4, whose values equal their numbers.
 */
using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums
{
    public enum MouseEffect
    {
        [XmlEnum("none")]
        None = 0,
        [XmlEnum("effect1")]
        Effect1 = 1,
        [XmlEnum("effect2")]
        Effect2 = 2,
        [XmlEnum("effect3")]
        Effect3 = 3,
        [XmlEnum("effect4")]
        Effect4 = 4
    }
}
