/*
 * Horizontal alignment codes; NotSet is -1, so an uninitialized field is Left (0), not NotSet.
 */
using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums
{
    public enum HorizontalAlign
    {
        [XmlEnum("not")]
        NotSet = -1,
        [XmlEnum("l")]
        Left = 0,
        [XmlEnum("c")]
        Center = 1,
        [XmlEnum("r")]
        Right = 2,
        [XmlEnum("j")]
        Justify = 3
    }
}
