/*
 * Lists 23 blend operations: seven named for source copy, paint, erase and invert operations, then
 * color blend modes, each under a short XmlEnum name. SourceCopy is 0 and therefore the default.
 */
using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums
{
    public enum BlendOperation
    {
        [XmlEnum("srcCpy")]
        SourceCopy = 0,

        [XmlEnum("merge")]
        MergePaint = 1,

        [XmlEnum("notSrc")]
        NotSourceErase = 2,

        [XmlEnum("srcAnd")]
        SourceAnd = 3,

        [XmlEnum("srcErase")]
        SourceErase = 4,

        [XmlEnum("srcInv")]
        SourceInvert = 5,

        [XmlEnum("srcPnt")]
        SourcePaint = 6,

        /// <summary>
        /// Names shared with BlendMode do not share numbers: Darken is 7 here but 4 in BlendMode.
        /// Converting between the two enums must go by name, not by casting the integer.
        /// </summary>
        [XmlEnum("dark")]
        Darken = 7,

        [XmlEnum("mult")]
        Multiply = 8,

        [XmlEnum("burn")]
        ColorBurn = 9,

        [XmlEnum("light")]
        Lighten = 10,

        [XmlEnum("scrn")]
        Screen = 11,

        [XmlEnum("dodge")]
        ColorDodge = 12,

        [XmlEnum("ovrly")]
        Overlay = 13,

        [XmlEnum("soft")]
        SoftLight = 14,

        [XmlEnum("hard")]
        HardLight = 15,

        [XmlEnum("pin")]
        PinLight = 16,

        [XmlEnum("diff")]
        Difference = 17,

        [XmlEnum("excl")]
        Exclusion = 18,

        [XmlEnum("hue")]
        Hue = 19,

        [XmlEnum("sat")]
        Saturation = 20,

        [XmlEnum("clr")]
        Color = 21,

        [XmlEnum("lum")]
        Luminosity = 22,
    }
}
