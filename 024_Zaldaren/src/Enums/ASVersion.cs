/*
 * Version tag stored in XML as "as2", "as3" or "unknown".
 */
using System.Xml.Serialization;

namespace Zaldaren.Enums
{
    public enum ASVersion
    {
        [XmlEnum("as2")]
        AS2,
        [XmlEnum("as3")]
        AS3,
        [XmlEnum("unknown")]
        Unknown
    }
}
