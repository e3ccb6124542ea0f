using MessagePack;
using Newtonsoft.Json;


namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// The AI connect block generation workflow response chunk.
    /// </summary>
    [MessagePackObject]
    [Newtonsoft.Json.JsonObject]
    public class AiConnectBlockGenerationWorkflowResponseChunk
    {
        [JsonProperty("streamStep"), Key("StreamStep")]
        public string StreamStep { get; set; }

        [JsonProperty("context"), Key("Context")]
        public AiConnectBlockGenerationWorkflowDataContext Context { get; set; }

        [JsonProperty("response"), Key("Response")]
        public AiConnectBlockGenerationWorkflowResponse Response { get; set; }
    }
}
