/*
 * Easing directions with XML codes; None is 0, so an unset field has no easing direction.
 */
using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums
{
    public enum EasingDirection
    {
        [XmlEnum("none")]
        None = 0,
        [XmlEnum("in")]
        In = 1,
        [XmlEnum("out")]
        Out = 2,
        [XmlEnum("inOut")]
        InOut = 3
    }
}
