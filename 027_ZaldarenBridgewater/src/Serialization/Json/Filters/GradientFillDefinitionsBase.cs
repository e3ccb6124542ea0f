/*
 * Base for gradient definition nodes. It copies the stops and transforms into lists. It builds the
 * id from the gradient fill type's serialized name and a suffix.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Zaldaren.Bridgewater.Player.Objects.Data.Commands;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Serialization.Json.Filters
{
    /// <summary>
    /// Not abstract, but its only constructor is protected, so instances come only through
    /// subclasses.
    /// </summary>
    internal class GradientFillDefinitionsBase : IJsonCommand
    {
        protected GradientFillDefinitionsBase(IEnumerable<GradientFillStop> stops,
                                              IEnumerable<FilterTransform> transforms,
                                              GradientFillType gradientFillType,
                                              ShapeReferenceContainer shapeReferenceContainer)
        {
            Children = stops.ToList();
            GradientTransforms = transforms.ToList();
            // The suffix is the shape id when a container with a non-null ShapeId is given.
            // Otherwise it is a newly generated number, formatted with invariant culture.
            string suffix = shapeReferenceContainer?.ShapeId ?? JsonSerializationIdHelper.GenerateId().ToString(CultureInfo.InvariantCulture);
            Id = JsonSerializationEnumHelper.GetSerializedStringForEnumValue(gradientFillType) + "-" + suffix;
        }

        [JsonProperty(PropertyName = "gradientTransform")]
        public IEnumerable<FilterTransform> GradientTransforms { get; }
        public string Id { get; }
        public IEnumerable<GradientFillStop> Children { get; }
    }
}
