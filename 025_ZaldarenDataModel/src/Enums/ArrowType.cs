/*
 * Names arrowhead shapes by short XmlEnum names, with display text from ArrowTypeInfo; Arrow is
 * stored as "triangle", not under its member name.
 */
using System.Xml.Serialization;

using Zaldaren.Attributes;

namespace Zaldaren.DataModel.Enums
{
    [LocalizableDescription(typeof(ArrowTypeInfo))]
    public enum ArrowType
    {
        [XmlEnum("def")]
        Default = 0,
        [XmlEnum("none")]
        None = 1,
        [XmlEnum("triangle")]
        Arrow = 2,
        [XmlEnum("open")]
        OpenArrow = 3,
        [XmlEnum("stealth")]
        StealthArrow = 4,
        [XmlEnum("diamond")]
        DiamondArrow = 5,
        [XmlEnum("oval")]
        OvalArrow = 6
    }
}
