/*
 * Motion path directions 0 to 5 with one- or two-letter XML codes; Down is 0 and so the default.
 */
using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums
{
    public enum MotionPathDirection
    {
        [XmlEnum("d")]
        Down = 0x0,
        [XmlEnum("l")]
        Left = 0x1,
        [XmlEnum("r")]
        Right = 0x2,
        [XmlEnum("u")]
        Up = 0x3,
        [XmlEnum("dr")]
        DownRight = 0x4,
        [XmlEnum("ur")]
        UpRight = 0x5
    }
}
