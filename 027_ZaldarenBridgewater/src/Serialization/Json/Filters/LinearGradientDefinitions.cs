/*
 * Linear gradient node, with all construction delegated to the base. The shape container is
 * optional, and when it is given, its shape id becomes the id suffix.
 */
using System.Collections.Generic;
using Zaldaren.Bridgewater.Player.Objects.Data.Commands;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Serialization.Json.Filters
{
    [JsonNodeType(NodeType = NodeType.LinearGradient)]
    internal sealed class LinearGradientDefinitions : GradientFillDefinitionsBase
    {
        public LinearGradientDefinitions(IEnumerable<GradientFillStop> stops,
                                         IEnumerable<FilterTransform> transforms,
                                         GradientFillType gradientFillType,
                                         ShapeReferenceContainer shapeReferenceContainer = null) :
            base(stops, transforms, gradientFillType, shapeReferenceContainer)
        {
        }


        /// <summary>
        /// Null until set. The internal setter lets only this assembly mark the gradient as a
        /// reflection gradient.
        /// </summary>
        [JsonProperty(PropertyName = "data-is-reflection-gradient")]
        public bool? IsReflectionGradient { get; internal set; }
    }
}
