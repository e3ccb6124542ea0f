using MessagePack;
using Newtonsoft.Json;


namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// The AI connect add shared voice response.
    /// </summary>
    [MessagePackObject]
    [Newtonsoft.Json.JsonObject]
    public class AiConnectAddSharedVoiceResponse
    {
        [JsonProperty("voiceId"), Key("VoiceId")]
        public string VoiceId { get; set; }
    }
}
