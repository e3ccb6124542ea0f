using MessagePack;
using Newtonsoft.Json;


namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// The AI connect transcription job actions.
    /// </summary>
    [MessagePackObject]
    [Newtonsoft.Json.JsonObject]
    public class AiConnectTranscriptionJobActions
    {
        [JsonProperty("get"), Key("Get")]
        public AiConnectTranscriptionJobAction Get { get; set; }

        [JsonProperty("delete"), Key("Delete")]
        public AiConnectTranscriptionJobAction Delete { get; set; }

        [JsonProperty("upload"), Key("Upload")]
        public AiConnectTranscriptionJobAction Upload { get; set; }
    }
}
