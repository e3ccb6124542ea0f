using MessagePack;
using Newtonsoft.Json;


namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// Model for AI Connect voices.
    /// </summary>
    [MessagePackObject]
    [Newtonsoft.Json.JsonObject]
    public class AiConnectVoices
    {
        /// <summary>
        /// The list of voices available
        /// </summary>
        [JsonProperty("voices"), Key("Voices")]
        public AiConnectVoice[]? Voices { get; set; }
    }
}
