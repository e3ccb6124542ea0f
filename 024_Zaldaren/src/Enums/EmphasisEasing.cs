/*
 * Emphasis easing, saved as linear, in, out or inOut; Linear is 0.
 */
using System.Xml.Serialization;

namespace Zaldaren.Enums;

public enum EmphasisEasing
{
    [XmlEnum("linear")]
    Linear,
    [XmlEnum("in")]
    In,
    [XmlEnum("out")]
    Out,
    [XmlEnum("inOut")]
    InOut,
}
