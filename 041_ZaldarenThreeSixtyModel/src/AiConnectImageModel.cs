using MessagePack;
using Newtonsoft.Json;


namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// The AI connect image model.
    /// </summary>
    [MessagePackObject]
    [Newtonsoft.Json.JsonObject]
    public class AiConnectImageModel
    {
        [JsonProperty("modelId"), Key("ModelId")]
        public string ModelId { get; set; }

        [JsonProperty("modelDisplayName"), Key("ModelDisplayName")]
        public string ModelDisplayName { get; set; }

        [JsonProperty("modelDescription"), Key("ModelDescription")]
        public string ModelDescription { get; set; }
    }
}
