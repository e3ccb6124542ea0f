/*
 * Radial gradient node, with stops, transforms and the id supplied by the base. When no shape
 * container is given, the id gets a generated suffix.
 */
using System.Collections.Generic;
using Zaldaren.Bridgewater.Player.Objects.Data.Commands;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Serialization.Json.Filters
{
    [JsonNodeType(NodeType = NodeType.RadialGradient)]
    internal sealed class RadialGradientDefinitions : GradientFillDefinitionsBase
    {
        public RadialGradientDefinitions(IEnumerable<GradientFillStop> stops, IEnumerable<FilterTransform> transforms,
            GradientFillType gradientFillType, ShapeReferenceContainer shapeReferenceContainer = null) :
            base(stops, transforms, gradientFillType, shapeReferenceContainer)
        {
        }
    }
}
