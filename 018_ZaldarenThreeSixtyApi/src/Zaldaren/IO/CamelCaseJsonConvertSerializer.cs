using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Zaldaren.IO
{
    /// <summary>
    /// JSON through Newtonsoft with camelCase property names.
    /// </summary>
    public class CamelCaseJsonConvertSerializer : ISerializer
    {
        private readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new DefaultContractResolver { NamingStrategy = new CamelCaseNamingStrategy() }
        };

        public string Serialize(object item) => JsonConvert.SerializeObject(item, settings);

        public T Deserialize<T>(string json) => JsonConvert.DeserializeObject<T>(json, settings);
    }
}
