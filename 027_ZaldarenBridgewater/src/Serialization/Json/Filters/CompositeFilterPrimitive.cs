/*
 * Holds the settings of one composite filter step: two input names, a result name, an operator
 * string and two optional integers K2 and K3.
 */
namespace Zaldaren.Bridgewater.Serialization.Json.Filters
{
    [JsonNodeType(NodeType = NodeType.CompositeFilterPrimitive)]
    internal sealed class CompositeFilterPrimitive : IJsonCommand
    {
        public string In { get; set; }
        public string In2 { get; set; }
        public string Result { get; set; }
        public string Operator { get; set; }
        public int? K2 { get; set; }
        public int? K3 { get; set; }
    }
}
