using MessagePack;
using Newtonsoft.Json;


namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// The AI connect transcription job.
    /// </summary>
    [MessagePackObject]
    [Newtonsoft.Json.JsonObject]
    public class AiConnectTranscriptionJob
    {
        [JsonProperty("id"), Key("Id")]
        public string Id { get; set; }

        [JsonProperty("status"), Key("Status")]
        public string Status { get; set; }

        [JsonProperty("failureReason"), Key("FailureReason")]
        public string FailureReason { get; set; }

        [JsonProperty("failureCode"), Key("FailureCode")]
        public string FailureCode { get; set; }

        [JsonProperty("subtitleUrls"), Key("SubtitleUrls")]
        public string[] SubtitleUrls { get; set; }

        [JsonProperty("transcriptionUrl"), Key("TranscriptionUrl")]
        public string TranscriptionUrl { get; set; }

        [JsonProperty("actions"), Key("Actions")]
        public AiConnectTranscriptionJobActions Actions { get; set; }
    }
}
