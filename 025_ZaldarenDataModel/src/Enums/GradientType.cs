/*
 * Gradient shapes with explicit values 0 to 4 and short XML codes; Default, at 0, is the value of
 * an unset field.
 */
using System.Xml.Serialization;

using Zaldaren.Enums;
using Zaldaren.Attributes;

namespace Zaldaren.DataModel.Enums
{
    [LocalizableDescription(typeof(GradientTypeInfo))]
    public enum GradientType
    {
        [XmlEnum("def")]
        Default = 0,
        [XmlEnum("lin")]
        Linear = 1,
        [XmlEnum("rad")]
        Radial = 2,
        [XmlEnum("rect")]
        Rectangular = 3,
        [XmlEnum("path")]
        Path = 4
    }
}
