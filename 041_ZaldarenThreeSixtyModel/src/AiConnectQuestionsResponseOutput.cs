using MessagePack;
using Newtonsoft.Json;


namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// The AI connect questions response output.
    /// </summary>
    [MessagePackObject]
    [Newtonsoft.Json.JsonObject]
    public class AiConnectQuestionsResponseOutput
    {
        [JsonProperty("type"), Key("Type")]
        public string Type { get; set; }

        [JsonProperty("data"), Key("Data")]
        public AiConnectQuestionsResponseOutputData[] Data { get; set; }
    }
}
