using MessagePack;
using Newtonsoft.Json;


namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// The AI connect image style.
    /// </summary>
    [MessagePackObject]
    [Newtonsoft.Json.JsonObject]
    public class AiConnectImageStyle
    {
        [JsonProperty("id"), Key("Id")]
        public string Id { get; set; }

        [JsonProperty("name"), Key("Name")]
        public string Name { get; set; }

        [JsonProperty("previewUrl"), Key("PreviewUrl")]
        public string PreviewUrl { get; set; }

        [JsonProperty("previewUrls"), Key("PreviewUrls")]
        public AiConnectImageStylePreviewUrls PreviewUrls { get; set; }

        [JsonProperty("prompt"), Key("Prompt")]
        public string Prompt { get; set; }

        [JsonProperty("version"), Key("Version")]
        public string Version { get; set; }

        [JsonProperty("position"), Key("Position")]
        public int Position { get; set; }
    }
}
