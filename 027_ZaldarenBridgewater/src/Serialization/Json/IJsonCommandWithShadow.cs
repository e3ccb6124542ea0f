/*
 * Command that states its shadow kind and whether it is a shadow of the shape.
 */
using Zaldaren.Bridgewater.Serialization.Json.Filters;

namespace Zaldaren.Bridgewater.Serialization.Json
{
    internal interface IJsonCommandWithShadow : IJsonCommand
    {
        GaussianBlurShadowType ShadowType { get; }

        bool IsShapeShadow { get; }
    }
}
