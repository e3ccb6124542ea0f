/*
 * Raster-style blend operations, each declared on one line with its XML code; SourceCopy is the
 * zero default.
 */
using System.Xml.Serialization;

namespace Zaldaren.Enums;

public enum BlendOperation
{
    [XmlEnum("srcCpy")] SourceCopy,
    [XmlEnum("merge")] MergePaint,
    [XmlEnum("notSrc")] NotSourceErase,
    [XmlEnum("srcAnd")] SourceAnd,
    [XmlEnum("srcErase")] SourceErase,
    [XmlEnum("srcInv")] SourceInvert,
    [XmlEnum("srcPnt")] SourcePaint,
    [XmlEnum("dark")] Darken,
    [XmlEnum("mult")] Multiply,
    [XmlEnum("burn")] ColorBurn,
    [XmlEnum("light")] Lighten,
    /// <summary>
    /// Several codes differ from BlendMode's for the same effect, such as "scrn" here against
    /// "screen" there, so codes cannot be carried from one enum to the other.
    /// </summary>
    [XmlEnum("scrn")] Screen,
    [XmlEnum("dodge")] ColorDodge,
    [XmlEnum("ovrly")] Overlay,
    [XmlEnum("soft")] SoftLight,
    [XmlEnum("hard")] HardLight,
    [XmlEnum("pin")] PinLight,
    [XmlEnum("diff")] Difference,
    [XmlEnum("excl")] Exclusion,
    [XmlEnum("hue")] Hue,
    [XmlEnum("sat")] Saturation,
    [XmlEnum("clr")] Color,
    [XmlEnum("lum")] Luminosity,
    /// <summary>The picture dissolved into the slide's background behind it.</summary>
    [XmlEnum("dslv")] Dissolve
}
