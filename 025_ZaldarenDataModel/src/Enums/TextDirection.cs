/*
 * Lists text directions with their XML tokens. NotSet is -1, so the default value 0 means
 * Horizontal, not NotSet.
 */
using System.Xml.Serialization;


namespace Zaldaren.DataModel.Enums
{
    public enum TextDirection
    {
        [XmlEnum("not")]
        NotSet = -1,
        [XmlEnum("horz")]
        Horizontal = 0,
        [XmlEnum("rot90")]
        Rotated90 = 1,
        [XmlEnum("rot270")]
        Rotated270 = 2,
        [XmlEnum("stack")]
        Stacked = 3,
    }

}
