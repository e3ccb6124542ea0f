/*
 * Easing curve families with short XML codes.
 */
using System.Xml.Serialization;

namespace Zaldaren.Enums;

public enum EasingType
{
    /// <summary>
    /// Bounce is first, so the zero default is Bounce, not Linear.
    /// </summary>
    [XmlEnum("bnce")]
    Bounce,

    [XmlEnum("circ")]
    Circular,

    [XmlEnum("cubic")]
    Cubic,

    [XmlEnum("exp")]
    Exponential,

    [XmlEnum("lin")]
    Linear,
        
    [XmlEnum("quad")]
    Quadratic,

    [XmlEnum("quar")]
    Quartic,

    [XmlEnum("quin")]
    Quintic,

    [XmlEnum("sine")]
    Sine,

    [XmlEnum("back")]
    Back,

    [XmlEnum("elastic")]
    Elastic
}
