/*
 * Bit flags 2, 4 and 8 combine; XmlSerializer writes a combination as space-separated codes, for
 * example "abv blw".
 */
using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums
{
    [System.Flags]
    public enum GridListItemLinkType
    {
        [XmlEnum("none")]
        none = 0,
        [XmlEnum("abv")]
        above = 2,
        [XmlEnum("blw")]
        below = 4,
        [XmlEnum("anch")]
        anchored = 8
    }
}
