using MessagePack;
using Newtonsoft.Json;


namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// The AI connect avatar video response.
    /// </summary>
    [MessagePackObject]
    [Newtonsoft.Json.JsonObject]
    public class AiConnectAvatarVideoResponse
    {
        [JsonProperty("id"), Key("Id")]
        public string Id { get; set; }

        [JsonProperty("status"), Key("Status")]
        public string Status { get; set; }

        [JsonProperty("generationRequestId"), Key("GenerationRequestId")]
        public string GenerationRequestId { get; set; }

        [JsonProperty("foundryAssetId"), Key("FoundryAssetId")]
        public string FoundryAssetId { get; set; }

        [JsonProperty("videoUrl"), Key("VideoUrl")]
        public string VideoUrl { get; set; }

        [JsonProperty("failureReason"), Key("FailureReason")]
        public string FailureReason { get; set; }

        [JsonProperty("failureCode"), Key("FailureCode")]
        public string FailureCode { get; set; }
    }
}
