using MessagePack;
using Newtonsoft.Json;


namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// The AI connect summary data.
    /// </summary>
    [MessagePackObject]
    [Newtonsoft.Json.JsonObject]
    public class AiConnectSummaryData : AiConnectDataBase
    {
        [JsonProperty("supplementalPrompt"), Key("SupplementalPrompt")]
        public string SupplementalPrompt { get; set; }

        [JsonProperty("beforeSummaryText"), Key("BeforeSummaryText")]
        public string BeforeSummaryText { get; set; }

        [JsonProperty("afterSummaryText"), Key("AfterSummaryText")]
        public string AfterSummaryText { get; set; }

        [JsonProperty("metadata"), Key("Metadata")]
        public AiConnectMetadata Metadata { get; set; }
    }
}
