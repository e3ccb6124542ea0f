using MessagePack;
using Newtonsoft.Json;


namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// The AI connect transcription job action.
    /// </summary>
    [MessagePackObject]
    [Newtonsoft.Json.JsonObject]
    public class AiConnectTranscriptionJobAction
    {
        [JsonProperty("url"), Key("Url")]
        public string Url { get; set; }

        [JsonProperty("method"), Key("Method")]
        public string Method { get; set; }
    }
}
