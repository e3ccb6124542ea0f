using MessagePack;
using Newtonsoft.Json;


namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// The AI connect block generation workflow response.
    /// </summary>
    [MessagePackObject]
    [Newtonsoft.Json.JsonObject]
    public class AiConnectBlockGenerationWorkflowResponse
    {
        [JsonProperty("previewContent"), Key("PreviewContent")]
        public AiConnectQuestionsResponseOutputData PreviewContent { get; set; }
    }
}
