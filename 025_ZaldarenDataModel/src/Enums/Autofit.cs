/*
 * Lists the autofit settings Default, None, Shrink and Resize, stored under short XmlEnum names.
 */
using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums 
{
    public enum Autofit 
    {
        [XmlEnum("def")]
        Default = 0,

        [XmlEnum("none")]
        None = 1,

        [XmlEnum("shrink")]
        Shrink = 2,

        [XmlEnum("resize")]
        Resize = 3,
    }
}
