using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Zaldaren.IO
{
    /// <summary>
    /// JSON through Newtonsoft with ruby_case (snake case) property names, the form the web API
    /// reads and writes.
    /// </summary>
    public class RubyCaseJsonConvertSerializer : ISerializer
    {
        private readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new DefaultContractResolver { NamingStrategy = new SnakeCaseNamingStrategy() }
        };

        public string Serialize(object item) => JsonConvert.SerializeObject(item, settings);

        public T Deserialize<T>(string json) => JsonConvert.DeserializeObject<T>(json, settings);
    }
}
