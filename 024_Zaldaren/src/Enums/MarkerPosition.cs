using System.ComponentModel;
using System.Xml.Serialization;

namespace Zaldaren.Enums
{
    /// <summary>
    /// Marker position.
    /// </summary>
    public enum MarkerPosition
    {
        /// <summary>
        /// None
        /// </summary>
        None = 0,

        /// <summary>
        /// tl = Top Left
        /// </summary>
        [XmlEnum("tl")]
        [Description("tl")]
        TopLeft,

        /// <summary>
        /// tc = Top Center
        /// </summary>
        [XmlEnum("tc")]
        [Description("tc")]
        TopCenter,

        /// <summary>
        /// tr = Top Right
        /// </summary>
        [XmlEnum("tr")]
        [Description("tr")]
        TopRight,

        /// <summary>
        /// bl = Bottom Left
        /// </summary>
        [XmlEnum("bl")]
        [Description("bl")]
        BottomLeft,

        /// <summary>
        /// bc = Bottom Center
        /// </summary>
        [XmlEnum("bc")]
        [Description("bc")]
        BottomCenter,

        /// <summary>
        /// br = Bottom Right
        /// </summary>
        [XmlEnum("br")]
        [Description("br")]
        BottomRight,

        /// <summary>
        /// lt = Left Top
        /// </summary>
        [XmlEnum("lt")]
        [Description("lt")]
        LeftTop,

        /// <summary>
        /// lc = Left Center
        /// </summary>
        [XmlEnum("lc")]
        [Description("lc")]
        LeftCenter,

        /// <summary>
        /// lb = Left Bottom
        /// </summary>
        [XmlEnum("lb")]
        [Description("lb")]
        LeftBottom,

        /// <summary>
        /// rt = Right Top
        /// </summary>
        [XmlEnum("rt")]
        [Description("rt")]
        RightTop,

        /// <summary>
        /// rc = Right Center
        /// </summary>
        [XmlEnum("rc")]
        [Description("rc")]
        RightCenter,

        /// <summary>
        /// rb = Right Bottom
        /// </summary>
        [XmlEnum("rb")]
        [Description("rb")]
        RightBottom,

        // Other names of the side positions: a label left or right of the marker, above its
        // middle, on it or below it.
        [XmlEnum("lt")]
        CenterLeft = LeftTop,
        [XmlEnum("lc")]
        CenterLeftCenter = LeftCenter,
        [XmlEnum("lb")]
        CenterLeftLower = LeftBottom,
        [XmlEnum("rt")]
        CenterRight = RightTop,
        [XmlEnum("rc")]
        CenterRightCenter = RightCenter,
        [XmlEnum("rb")]
        CenterRightLower = RightBottom,
        [XmlEnum("lc")]
        LeftMiddle = LeftCenter,
        [XmlEnum("rc")]
        RightMiddle = RightCenter
    }
}
