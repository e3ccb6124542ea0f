/*
 * Lists three gradient uses, each mapped through EnumMember to a gradient-prefixed string.
 */
using System.Runtime.Serialization;

namespace Zaldaren.Bridgewater.Serialization.Json.Filters
{
    enum GradientFillType
    {
        [EnumMember(Value = "gradient-fill")]
        Fill,
        [EnumMember(Value = "gradient-mask")]
        Mask,
        [EnumMember(Value = "gradient-stroke")]
        Stroke
    }
}
