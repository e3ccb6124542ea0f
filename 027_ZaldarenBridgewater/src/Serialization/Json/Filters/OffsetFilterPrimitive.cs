/*
 * Offset step with no properties; only its node type is written.
 */
namespace Zaldaren.Bridgewater.Serialization.Json.Filters
{
    [JsonNodeType(NodeType = NodeType.OffsetFilterPrimitive)]
    internal sealed class OffsetFilterPrimitive : IJsonCommand
    {
    }
}
