using MessagePack;
using Newtonsoft.Json;


namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// The AI connect summary response.
    /// </summary>
    [MessagePackObject]
    [Newtonsoft.Json.JsonObject]
    public class AiConnectSummaryResponse
    {
        [JsonProperty("outputs"), Key("Outputs")]
        public AiConnectSummaryResponseOutput[] Outputs { get; set; }
    }
}
