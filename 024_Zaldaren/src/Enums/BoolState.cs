using System.Xml.Serialization;

namespace Zaldaren.Enums;

/// <summary>
///     Indicates states that are tri state
/// </summary>
public enum BoolState
{
    /// <summary>
    /// True is member 0, so an unassigned BoolState reads as True, not as Indeterminate.
    /// </summary>
    [XmlEnum("true")]
    True,

    [XmlEnum("false")]
    False,

    [XmlEnum("none")]
    Indeterminate,

    // Other names the callers give the states.
    [XmlEnum("true")]
    On = True,

    [XmlEnum("false")]
    Off = False,
}
