/*
 * Exposes whether a shadow is a shape shadow, and its GaussianBlurShadowType.
 */
using Zaldaren.Bridgewater.Serialization.Json.Filters;

namespace Zaldaren.Bridgewater.Serialization.Json
{
    interface IJsonCommandWithShadow
    {
        bool IsShapeShadow { get; }

        GaussianBlurShadowType ShadowType { get; }
    }
}
