using MessagePack;
using Newtonsoft.Json;


namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// The AI connect input.
    /// </summary>
    [MessagePackObject]
    [Newtonsoft.Json.JsonObject]
    public class AiConnectInput
    {
        [JsonProperty("content"), Key("Content")]
        public string Content { get; set; }

        [JsonProperty("count"), Key("Count")]
        public int? Count { get; set; }
    }
}
