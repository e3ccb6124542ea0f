using System.Xml.Serialization;

namespace Zaldaren.Enums;

/// <summary>
///     The available fade types for animation states
/// </summary>
public enum FadeType
{
    /// <summary>
    ///     Smoothly fade the state out
    /// </summary>
    [XmlEnum("smooth")]
    Smoothly,

    /// <summary>
    ///     Transition the states through black
    /// </summary>
    [XmlEnum("thruBlack")]
    ThroughBlack
}
