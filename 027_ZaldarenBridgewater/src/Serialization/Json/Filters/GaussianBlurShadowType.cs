/*
 * Lists four shadow kinds, each tied through EnumMember to a hyphenated string, such as
 * drop-shadow for Outer.
 */
using System.Runtime.Serialization;

namespace Zaldaren.Bridgewater.Serialization.Json.Filters
{
    enum GaussianBlurShadowType
    {
        [EnumMember(Value = "inner-shadow")]
        Inner,
        [EnumMember(Value = "drop-shadow")]
        Outer,
        [EnumMember(Value = "perspective-shadow")]
        Perspective,
        [EnumMember(Value = "reflection")]
        Reflection
    }
}
