/*
 * Gathers definition nodes into one Definitions node and writes them as its "children". The list
 * is created on the first add, so a wrapper with nothing added holds null. ContainsDefinitions is
 * false both when the list is null and when it is empty. The private list is still serialized
 * because of its JsonProperty attribute.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Bridgewater.Serialization.Json
{
    [JsonNodeType(NodeType = NodeType.Definitions, UniqueElement = true)]
    internal sealed class JsonDefinitionsSerializationWrapper : IJsonCommand
    {
        [JsonIgnore]
        public bool ContainsDefinitions => Definitions?.Any() == true;

        [JsonProperty(PropertyName = "children")]
        private List<IJsonCommand> Definitions { get; set; }

        public void AddCommand(IJsonCommand jsonCommand)
        {
            InitializeDefitionsList();

            Definitions.Add(jsonCommand);
        }

        public void AddProviders(IEnumerable<IJsonDefinitionProvider> definitionProviders)
        {
            InitializeDefitionsList();

            // Flattens each provider's definitions in provider order and keeps duplicates.
            Definitions.AddRange(definitionProviders.SelectMany(provider => provider.GetDefinitions()));
        }

        private void InitializeDefitionsList()
        {
            if (Definitions == null)
            {
                Definitions = new List<IJsonCommand>();
            }
        }
    }
}
