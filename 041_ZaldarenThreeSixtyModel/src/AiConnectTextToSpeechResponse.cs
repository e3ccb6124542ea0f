using MessagePack;
using Newtonsoft.Json;


namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// The AI connect text to speech response.
    /// </summary>
    [MessagePackObject]
    [Newtonsoft.Json.JsonObject]
    public class AiConnectTextToSpeechResponse
    {
        [JsonProperty("audioBase64"), Key("AudioBase64")]
        public string AudioBase64 { get; set; }

        [JsonProperty("alignment"), Key("Alignment")]
        public AiConnectTextToSpeechAlignment Alignment { get; set; }

        [JsonProperty("normalizedAlignment"), Key("NormalizedAlignment")]
        public AiConnectTextToSpeechAlignment NormalizedAlignment { get; set; }
    }
}
