/*
 * Two members, each written as its lowercase XmlEnum name.
 */
using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums
{
    public enum ASVersion
    {
        [XmlEnum("as2")]
        AS2,
        [XmlEnum("as3")]
        AS3
    }
}
