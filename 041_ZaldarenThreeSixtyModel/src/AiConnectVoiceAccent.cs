using MessagePack;
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// Model for an AI connect voice accent
    /// </summary>
    [MessagePackObject]
    [Newtonsoft.Json.JsonObject]
    public class AiConnectVoiceAccent
    {
        /// <summary>
        /// Specifies the accent of the voice.
        /// </summary>
        [JsonProperty("accent"), Key("Accent")]
        public string? Accent { get; set; }

        /// <summary>
        /// Specifies the language associated with the voice.
        /// </summary>
        [JsonProperty("language"), Key("Language")]
        public string? Language { get; set; }

        /// <summary>
        /// Code associated with the voice, providing a unique identifier.
        /// </summary>
        [JsonProperty("code"), Key("Code")]
        public string? Code { get; set; }

        /// <summary>
        /// Name of the voice.
        /// </summary>
        [JsonProperty("name"), Key("Name")]
        public string? Name { get; set; }
    }
}
