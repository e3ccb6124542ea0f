/*
 * Lists on which sides ticks are drawn; None is 0 and the default.
 */
using System.Xml.Serialization;


namespace Zaldaren.DataModel.Enums
{
    public enum TickStyle
    {
        [XmlEnum("none")]
        None,
        [XmlEnum("tl")]
        TopLeft,
        [XmlEnum("br")]
        BottomRight,
        [XmlEnum("both")]
        Both
    }

}
