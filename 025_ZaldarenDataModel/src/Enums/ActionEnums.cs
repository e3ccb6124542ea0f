/*
 * Two XmlEnum-mapped enums, ActionSubType and ActionType. Each member is serialized under the
 * short string shown rather than its C# name.
 */
using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums
{

    public enum ActionSubType
    {
        [XmlEnum("me")]
        Me,
        [XmlEnum("spec")]
        Specific,
        [XmlEnum("next")]
        JumpToNext,
        [XmlEnum("prev")]
        JumpToPrevious,
        [XmlEnum("repeat")]
        Repeat,
        [XmlEnum("audio")]
        MediaSound,
        [XmlEnum("video")]
        MediaVideo,
        [XmlEnum("current")]
        CurrentSlide
    }

    /// <summary>
    /// None is the first member, so its value is 0, which is also the default of an unset
    /// ActionType. Member order sets every numeric value after it.
    /// </summary>
    public enum ActionType
    {
        [XmlEnum("none")]
        None,
        [XmlEnum("lClk")]
        LeftClick,
        [XmlEnum("rClk")]
        RightClick,
        [XmlEnum("mClk")]
        MiddleClick,
        [XmlEnum("clk")]
        OtherClick,

        /// <summary>
        /// Members from here on continue the same numbering, so inserting a member shifts the
        /// numeric values of all that follow.
        /// </summary>
        [XmlEnum("lDblClk")]
        LeftDoubleClick,
        [XmlEnum("rDblClk")]
        RightDoubleClick,
        [XmlEnum("mDblClick")]
        MiddleDoubleClick,
        [XmlEnum("dblClk")]
        OtherDoubleClick,
        [XmlEnum("lDrag")]
        LeftDrag,
        [XmlEnum("rDrag")]
        RightDrag,
        [XmlEnum("mDrag")]
        MiddleDrag,
        [XmlEnum("drag")]
        OtherDrag,
        [XmlEnum("wheel")]
        MouseWheelScroll,
        [XmlEnum("key")]
        ShortcutPressed,
        [XmlEnum("type")]
        TextTyped,
        [XmlEnum("opens")]
        Opens,
        [XmlEnum("closes")]
        Closes,
        [XmlEnum("wndForeGrnd")]
        WindowToForeground
    }
}
