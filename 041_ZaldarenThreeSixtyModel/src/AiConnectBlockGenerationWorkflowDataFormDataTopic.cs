using MessagePack;
using Newtonsoft.Json;


namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// The AI connect block generation workflow data form data topic.
    /// </summary>
    [MessagePackObject]
    [Newtonsoft.Json.JsonObject]
    public class AiConnectBlockGenerationWorkflowDataFormDataTopic
    {
        [JsonProperty("prompt"), Key("Prompt")]
        public string Prompt { get; set; }

        [JsonProperty("responses"), Key("Responses")]
        public AiConnectBlockGenerationWorkflowDataFormDataTopicResponse[] Responses { get; set; }
    }
}
