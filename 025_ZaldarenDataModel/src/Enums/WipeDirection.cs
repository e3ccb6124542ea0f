/*
 * Lists wipe directions with XML tokens, numbered from 1, so 0 names no member.
 */
using System.Xml.Serialization;


namespace Zaldaren.DataModel.Enums
{
    public enum WipeDirection
    {
        [XmlEnum("t")]
        Top = 1,
        [XmlEnum("r")]
        Right,
        [XmlEnum("b")]
        Bottom,
        [XmlEnum("l")]
        Left,

    }
}
