/*
 * Marker animation styles with XML codes; Default (0) is separate from None (1), so an unset field
 * reads as Default, not None.
 */
using System.Xml.Serialization;

using Zaldaren.Attributes;

namespace Zaldaren.DataModel.Enums
{
    [LocalizableDescription("Zaldaren.Design.Shapes.MarkerAnimationInfo, Zaldaren.Design")]
    public enum MarkerAnimation
    {
        [XmlEnum("def")]
        Default = 0,
        [XmlEnum("none")]
        None = 1,
        [XmlEnum("swrl")]
        Swirl = 2,
        [XmlEnum("plse")]
        Pulse = 3
    }
}
