using MessagePack;
using Newtonsoft.Json;


namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// The AI connect summary response output.
    /// </summary>
    [MessagePackObject]
    [Newtonsoft.Json.JsonObject]
    public class AiConnectSummaryResponseOutput
    {
        [JsonProperty("type"), Key("Type")]
        public AiConnectSummaryResponseOutputType Type { get; set; }

        [JsonProperty("content"), Key("Content")]
        public string[] Content { get; set; }
    }
}
