/*
 * Defines the values a mask setting can hold: direction words, in and out pairs, rotation senses,
 * counts, edges, corners and "to" targets. XmlEnum ties each one to the lowercase text that
 * XmlSerializer reads and writes, and JSON is routed through XmlEnumAttributeJsonConverter. No
 * member has an explicit number, so each value is its position counted from zero, and In, at 0, is
 * the default.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Animations
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eMaskSettingValue
    {
        [XmlEnum("in")]
        In,
        [XmlEnum("out")]
        Out,
        [XmlEnum("vertical")]
        Vertical,
        [XmlEnum("horizontal")]
        Horizontal,
        [XmlEnum("across")]
        Across,
        [XmlEnum("down")]
        Down,
        [XmlEnum("verticalin")]
        Verticalin,
        [XmlEnum("verticalout")]
        Verticalout,
        [XmlEnum("horizontalin")]
        Horizontalin,
        [XmlEnum("horizontalout")]
        Horizontalout,
        [XmlEnum("fromleft")]
        Fromleft,
        [XmlEnum("fromright")]
        Fromright,
        [XmlEnum("fromtop")]
        Fromtop,
        [XmlEnum("frombottom")]
        Frombottom,
        [XmlEnum("leftup")]
        Leftup,
        [XmlEnum("leftdown")]
        Leftdown,
        [XmlEnum("rightup")]
        Rightup,
        [XmlEnum("rightdown")]
        Rightdown,
        [XmlEnum("clockwise")]
        Clockwise,
        [XmlEnum("counterclockwise")]
        CounterClockwise,
        /// <summary>
        /// The count members are named, not numbered: One is the 21st member, so its integer value
        /// is 20 and Eight is 24, while casting the number 1 to this enum yields Out, so code that
        /// needs the count must map the member rather than cast it.
        /// </summary>
        [XmlEnum("1")]
        One,
        [XmlEnum("2")]
        Two,
        [XmlEnum("3")]
        Three,
        [XmlEnum("4")]
        Four,
        [XmlEnum("8")]
        Eight,
        [XmlEnum("top")]
        Top,
        [XmlEnum("bottom")]
        Bottom,
        [XmlEnum("left")]
        Left,
        [XmlEnum("right")]
        Right,
        /// <summary>
        /// TopLeft (29) through BottomRight (32) share names with eObjectCorner, whose TopLeft is
        /// 0, so moving a corner between the two enums has to go by name.
        /// </summary>
        [XmlEnum("topleft")]
        TopLeft,
        [XmlEnum("topright")]
        TopRight,
        [XmlEnum("bottomleft")]
        BottomLeft,
        [XmlEnum("bottomright")]
        BottomRight,
        [XmlEnum("lefttop")]
        LeftTop,
        [XmlEnum("leftbottom")]
        LeftBottom,
        [XmlEnum("righttop")]
        RightTop,
        [XmlEnum("rightbottom")]
        RightBottom,
        [XmlEnum("totop")]
        ToTop,
        [XmlEnum("tobottom")]
        ToBottom,
        [XmlEnum("toleft")]
        ToLeft,
        [XmlEnum("toright")]
        ToRight,
        [XmlEnum("totopleft")]
        ToTopLeft,
        [XmlEnum("totopright")]
        ToTopRight,
        [XmlEnum("tobottomleft")]
        ToBottomLeft,
        [XmlEnum("tobottomright")]
        ToBottomRight,
        [XmlEnum("masktutorialnormaltextlength")]
        MaskTutorialNormalTextLength
    }
}
