/*
 * Maps node kinds to SVG element names through EnumMember, for example Container to g, Definitions
 * to defs, and the four filter primitives to fe-prefixed names such as feOffset.
 */
using System.Runtime.Serialization;

namespace Zaldaren.Bridgewater.Serialization.Json
{
    enum NodeType
    {
        /// <summary>
        /// None is the only member without an EnumMember, so it has no SVG element name; being
        /// first, it has value 0 and is the default of an unset NodeType.
        /// </summary>
        None,
        [EnumMember(Value = "feComposite")]
        CompositeFilterPrimitive,
        [EnumMember(Value = "g")]
        Container,
        [EnumMember(Value = "defs")]
        Definitions,
        [EnumMember(Value = "filter")]
        Filter,
        [EnumMember(Value = "feFlood")]
        FloodFilterPrimitive,
        [EnumMember(Value = "feGaussianBlur")]
        GaussianBlurFilterPrimitive,
        [EnumMember(Value = "stop")]
        GradientStop,
        [EnumMember(Value = "image")]
        Image,
        [EnumMember(Value = "line")]
        Line,
        [EnumMember(Value = "linearGradient")]
        LinearGradient,
        [EnumMember(Value = "mask")]
        Mask,
        [EnumMember(Value = "feOffset")]
        OffsetFilterPrimitive,
        [EnumMember(Value = "path")]
        Path,
        [EnumMember(Value = "pattern")]
        Pattern,
        [EnumMember(Value = "radialGradient")]
        RadialGradient,
        [EnumMember(Value = "rect")]
        Rectangle,
        [EnumMember(Value = "text")]
        Text,
        [EnumMember(Value = "use")]
        Use,
    }
}
