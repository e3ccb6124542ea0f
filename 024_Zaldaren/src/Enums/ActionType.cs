using System.Xml.Serialization;

namespace Zaldaren.Enums
{
    /// <summary>
    /// Input that triggers an action; the XmlEnum names are stored in saved files and must not
    /// change.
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
        [XmlEnum("lDblClk")]
        LeftDoubleClick,
        [XmlEnum("rDblClk")]
        RightDoubleClick,
        /// <summary>
        /// Unlike the other double-click names, this one spells out "Click"; saved files depend on
        /// that spelling.
        /// </summary>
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
        WindowToForeground,
        /// <summary>
        /// A still of the screen that a recording step shows (a screenshot taken while recording, a
        /// tooltip's screen, the recording's first screen).
        /// </summary>
        [XmlEnum("screenshot")]
        Screenshot
    }
}
