using MessagePack;
using Newtonsoft.Json;


namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// The AI connect image models.
    /// </summary>
    [MessagePackObject]
    [Newtonsoft.Json.JsonObject]
    public class AiConnectImageModels
    {
        [JsonProperty("models"), Key("Models")]
        public AiConnectImageModel[] Models { get; set; }
    }
}
