/*
 * Bevel shapes with their short XML codes.
 */
using System.Xml.Serialization;

namespace Zaldaren.Enums;

public enum BevelType
{
    /// <summary>
    /// Custom comes first and is 0, so an unset BevelType reads as Custom rather than None.
    /// </summary>
    [XmlEnum("cstm")]
    Custom,

    [XmlEnum("none")]
    None,

    [XmlEnum("cir")]
    Circle,

    [XmlEnum("rlxd")]
    RelaxedInset,

    [XmlEnum("cross")]
    Cross,

    [XmlEnum("slant")]
    CoolSlant,

    [XmlEnum("ang")]
    Angle,

    [XmlEnum("rnd")]
    SoftRound,

    [XmlEnum("cnvx")]
    Convex,

    [XmlEnum("slpe")]
    Slope,

    [XmlEnum("div")]
    Divot,

    [XmlEnum("rib")]
    Riblet,

    [XmlEnum("hard")]
    HardEdge,

    [XmlEnum("art")]
    ArtDeco
}
