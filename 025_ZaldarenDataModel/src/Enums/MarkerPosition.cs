/*
 * Marker placements named by side first, then by position along that side; each has the same
 * two-letter code in both XmlEnum and Description.
 */
using System.ComponentModel;
using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums
{
    public enum MarkerPosition
    {
        /// <summary>
        /// None has no XmlEnum, so XmlSerializer writes it by its name "None"; it is 0 and the
        /// default.
        /// </summary>
        None = 0x0,
        [XmlEnum("tl")]
        [Description("tl")]
        TopLeft = 0x1,
        [XmlEnum("tc")]
        [Description("tc")]
        TopCenter = 0x2,
        [XmlEnum("tr")]
        [Description("tr")]
        TopRight = 0x3,
        [XmlEnum("bl")]
        [Description("bl")]
        BottomLeft = 0x4,
        [XmlEnum("bc")]
        [Description("bc")]
        BottomCenter = 0x5,
        [XmlEnum("br")]
        [Description("br")]
        BottomRight = 0x6,
        /// <summary>
        /// The Left and Right groups, 7 to 12, use side-first codes, so "lt" is LeftTop while "tl"
        /// is TopLeft.
        /// </summary>
        [XmlEnum("lt")]
        [Description("lt")]
        LeftTop = 0x7,
        [XmlEnum("lc")]
        [Description("lc")]
        LeftCenter = 0x8,
        [XmlEnum("lb")]
        [Description("lb")]
        LeftBottom = 0x9,
        [XmlEnum("rt")]
        [Description("rt")]
        RightTop = 0xA,
        [XmlEnum("rc")]
        [Description("rc")]
        RightCenter = 0xB,
        [XmlEnum("rb")]
        [Description("rb")]
        RightBottom = 0xC
    }
}
