using MessagePack;
using Newtonsoft.Json;


namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// The AI connect questions response.
    /// </summary>
    [MessagePackObject]
    [Newtonsoft.Json.JsonObject]
    public class AiConnectQuestionsResponse
    {
        [JsonProperty("outputs"), Key("Outputs")]
        public AiConnectQuestionsResponseOutput[] Outputs { get; set; }
    }
}
