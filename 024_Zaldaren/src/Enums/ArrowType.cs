/*
 * Arrow head kinds with XML names and descriptions from ArrowTypeInfo; Default is 0 and None is 1,
 * and Arrow is stored in XML as "triangle".
 */
using System.Xml.Serialization;
using Zaldaren.Attributes;
using Zaldaren.Localization.Resources;

namespace Zaldaren.Enums
{
    [LocalizableDescription(typeof(ArrowTypeInfo))]
    public enum ArrowType
    {
        [XmlEnum("def")]
        Default = 0,
        [XmlEnum("none")]
        None,
        [XmlEnum("triangle")]
        Arrow,
        [XmlEnum("open")]
        OpenArrow,
        [XmlEnum("stealth")]
        StealthArrow,
        [XmlEnum("diamond")]
        DiamondArrow,
        [XmlEnum("oval")]
        OvalArrow
    }
}
