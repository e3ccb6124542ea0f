/*
 * Easing curve for emphasis animations, serialized under the XmlEnum names; EmphasisAnimationModel
 * defaults to Out.
 */
using System.Xml.Serialization;

namespace Zaldaren.DataModel.Animations.Emphasis
{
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
}
