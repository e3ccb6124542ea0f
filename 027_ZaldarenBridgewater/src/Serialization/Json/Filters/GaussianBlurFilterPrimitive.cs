/*
 * Describes a blur step with optional input and result names. The per-axis deviations are written
 * with the high-precision numeric converter behaviour.
 */
using System.Collections.Generic;

namespace Zaldaren.Bridgewater.Serialization.Json.Filters
{
    [JsonNodeType(NodeType = NodeType.GaussianBlurFilterPrimitive)]
    internal sealed class GaussianBlurFilterPrimitive : IJsonCommand
    {
        public string Result { get; set; }
        public string In { get; set; }

        [JsonNumericValueConverterOverride(NumericValueConverterBehavior.HighPrecision)]
        public List<float> StdDeviation { get; set; }
    }
}
