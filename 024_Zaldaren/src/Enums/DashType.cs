using System.Xml.Serialization;

namespace Zaldaren.Enums;

/// <summary>
///     The dash styles for a line
/// </summary>
public enum DashType
{
    /// <summary>
    /// Custom has no DashType attribute, so its pattern has to come from data stored elsewhere.
    /// </summary>
    [XmlEnum("cstm")]
    Custom, // Custom Dash
    [XmlEnum("sld")]
    [DashType("Solid")]
    Solid, // Solid line
    /// <summary>
    /// The attribute's values come in pairs. For example Dash is 4 then 2.25, and DashDot adds a
    /// second pair, 2 then 2.25.
    /// </summary>
    [XmlEnum("rndDot")]
    [DashType("Round Dot", 1f, 1f)]
    RoundDot, // Round dot
    [XmlEnum("sqDot")]
    [DashType("Square Dot", 1f, 1f)]
    SquareDot, // Square dot
    [XmlEnum("dash")]
    [DashType("Dash", 4f, 2.25f)]
    Dash, // Dash
    [XmlEnum("dashDot")]
    [DashType("Dash Dot", 4f, 2.25f, 2f, 2.25f)]
    DashDot, // Dash Dot
    [XmlEnum("longDash")]
    [DashType("Long Dash", 8f, 2.25f)]
    LongDash, // Long Dash
    [XmlEnum("longDashDot")]
    [DashType("Long Dash Dot", 8f, 2.25f, 2f, 2.25f)]
    LongDashDot, // Long Dash Dot
    /// <summary>
    /// Long Dash Dot Dot repeats the dot pair twice after the long dash, giving six values.
    /// </summary>
    [XmlEnum("longDashDotDot")]
    [DashType("Long Dash Dot Dot", 8f, 2.25f, 2f, 2.25f, 2f, 2.25f)]
    LongDashDotDot, // Long Dash Dot Dot
    /// <summary>
    /// No line: a table border that is not drawn.
    /// </summary>
    None
}
