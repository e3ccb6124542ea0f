/*
 * Layer blend modes with their XML codes; the LocalizableDescription attribute ties the enum to
 * BlendModeInfo.
 */
using System.Xml.Serialization;
using Zaldaren.Attributes;

namespace Zaldaren.Enums;

[LocalizableDescription(typeof(BlendModeInfo))]
public enum BlendMode
{
    /// <summary>
    /// Default (0) and Normal (1) are separate members with separate codes.
    /// </summary>
    [XmlEnum("def")]
    Default,

    [XmlEnum("norm")]
    Normal,

    [XmlEnum("ovrly")]
    Overlay,

    [XmlEnum("mult")]
    Multiply,

    [XmlEnum("dark")]
    Darken,

    /// <summary>
    /// ColorBurn is saved as "color" and LinearBurn as "lin", so a code does not always match the
    /// member's full name.
    /// </summary>
    [XmlEnum("color")]
    ColorBurn,

    [XmlEnum("lin")]
    LinearBurn,

    [XmlEnum("light")]
    Lighten,

    [XmlEnum("screen")]
    Screen,

    [XmlEnum("clrDodge")]
    ColorDodge,

    [XmlEnum("linDodge")]
    LinearDodge,

    [XmlEnum("soft")]
    SoftLight,

    [XmlEnum("hard")]
    HardLight,

    [XmlEnum("vivid")]
    VividLight,

    [XmlEnum("linLight")]
    LinearLight,

    [XmlEnum("pinLight")]
    PinLight,

    [XmlEnum("mix")]
    HardMix,

    [XmlEnum("diff")]
    Difference,

    [XmlEnum("excl")]
    Exclusion,

    [XmlEnum("sub")]
    Subtract,

    [XmlEnum("darkClr")]
    DarkerColor,

    [XmlEnum("add")]
    Add,

    [XmlEnum("lightClr")]
    LighterColor
}
