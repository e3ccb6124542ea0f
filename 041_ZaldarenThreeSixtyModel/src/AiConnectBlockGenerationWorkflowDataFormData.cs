using MessagePack;
using Newtonsoft.Json;


namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// The AI connect block generation workflow data form data.
    /// </summary>
    [MessagePackObject]
    [Newtonsoft.Json.JsonObject]
    public class AiConnectBlockGenerationWorkflowDataFormData
    {
        [JsonProperty("topic"), Key("Topic")]
        public AiConnectBlockGenerationWorkflowDataFormDataTopic Topic { get; set; }
    }
}
