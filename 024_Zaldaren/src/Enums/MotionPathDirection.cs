using System.Xml.Serialization;

namespace Zaldaren.Enums
{
    /// <summary>
    /// Values 0 to 5 follow declaration order, so reordering renumbers them; XML uses letters.
    /// </summary>
    public enum MotionPathDirection
    {
        [XmlEnum("d")]
        Down,

        [XmlEnum("l")]
        Left,

        [XmlEnum("r")]
        Right,

        [XmlEnum("u")]
        Up,

        [XmlEnum("dr")]
        DownRight,

        [XmlEnum("ur")]
        UpRight,

        // The turn path's names, after the way it goes: right then down, down then right, right
        // then up, up then right.
        [XmlEnum("d")]
        RightDown = Down,
        [XmlEnum("dr")]
        LeftUp = DownRight,
        [XmlEnum("u")]
        LeftDown = Up,
        [XmlEnum("ur")]
        RightUp = UpRight,
    }
}
