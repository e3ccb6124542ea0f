/*
 * Easing curve kinds with short XML codes; Bounce, not Linear, is 0 and so is the value of an
 * unset field.
 */
using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums
{
    public enum EasingType
    {
        [XmlEnum("bnce")]
        Bounce = 0,
        [XmlEnum("circ")]
        Circular = 1,
        [XmlEnum("cubic")]
        Cubic = 2,
        [XmlEnum("exp")]
        Exponential = 3,
        [XmlEnum("lin")]
        Linear = 4,
        [XmlEnum("quad")]
        Quadratic = 5,
        [XmlEnum("quar")]
        Quartic = 6,
        [XmlEnum("quin")]
        Quintic = 7,
        [XmlEnum("sine")]
        Sine = 8
    }
}
