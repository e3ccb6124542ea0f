/*
 * Lists vertical alignments with XML tokens. NotSet is -1, so Top is 0 and is the default, not
 * NotSet.
 */
using System.Xml.Serialization;


namespace Zaldaren.DataModel.Enums
{
    public enum VerticalAlign
    {
        [XmlEnum("not")]
        NotSet = -1,
        [XmlEnum("t")]
        Top,
        [XmlEnum("m")]
        Middle,
        [XmlEnum("b")]
        Bottom,
        [XmlEnum("tc")]
        TopCentered,
        [XmlEnum("mc")]
        MiddleCentered,
        [XmlEnum("bc")]
        BottomCentered,
    }

}
