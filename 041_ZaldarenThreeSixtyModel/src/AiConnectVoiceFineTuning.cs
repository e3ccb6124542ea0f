using MessagePack;
using Newtonsoft.Json;


namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// Fine tuning information for a voice.
    /// </summary>
    [MessagePackObject]
    [Newtonsoft.Json.JsonObject]
    public class AiConnectVoiceFineTuning
    {
        /// <summary>
        /// Specifies the language associated with the voice.
        /// </summary>
        [JsonProperty("language"), Key("Language")]
        public string? Language { get; set; }
    }
}
