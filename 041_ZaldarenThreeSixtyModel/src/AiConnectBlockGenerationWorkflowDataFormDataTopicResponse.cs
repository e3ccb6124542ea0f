using MessagePack;
using Newtonsoft.Json;


namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// The AI connect block generation workflow data form data topic response.
    /// </summary>
    [MessagePackObject]
    [Newtonsoft.Json.JsonObject]
    public class AiConnectBlockGenerationWorkflowDataFormDataTopicResponse
    {
        [JsonProperty("userInput"), Key("UserInput")]
        public string UserInput { get; set; }
    }
}
