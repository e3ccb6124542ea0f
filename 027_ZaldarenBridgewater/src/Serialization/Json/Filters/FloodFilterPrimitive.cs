/*
 * Describes a flood step. Its colour and opacity go out under hyphenated JSON names through
 * integer converters. Its result name is fixed.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Serialization.Json.Filters
{
    [JsonNodeType(NodeType = NodeType.FloodFilterPrimitive)]
    internal sealed class FloodFilterPrimitive : IJsonCommand
    {
        [JsonProperty(PropertyName = "flood-color")]
        [JsonConverter(typeof(IntColorPropertyConverter))]
        public int FloodColor { get; set; }

        [JsonProperty(PropertyName = "flood-opacity")]
        [JsonConverter(typeof(IntAlphaPropertyConverter))]
        public int FloodOpacity { get; set; }

        /// <summary>
        /// Read-only and fixed, so every flood step writes to "floodOut". The outer-shadow chain
        /// relies on this when its composite names "floodOut" as its first input.
        /// </summary>
        public string Result { get; } = "floodOut";
    }
}
