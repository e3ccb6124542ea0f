/*
 * Capitalization options in which NotSet is -1, so the zero default is None, not NotSet.
 */
using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums 
{
    public enum CapitalizationType 
    {
        [XmlEnum("not")]
        NotSet = -1,

        [XmlEnum("none")]
        None = 0,

        [XmlEnum("small")]
        SmallCaps = 1,

        [XmlEnum("all")]
        AllCaps = 2
    }
}
