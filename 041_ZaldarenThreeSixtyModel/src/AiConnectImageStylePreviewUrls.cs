using MessagePack;
using Newtonsoft.Json;


namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// The AI connect image style preview urls.
    /// </summary>
    [MessagePackObject]
    [Newtonsoft.Json.JsonObject]
    public class AiConnectImageStylePreviewUrls
    {
        [JsonProperty("scene"), Key("Scene")]
        public string Scene { get; set; }

        [JsonProperty("character"), Key("Character")]
        public string Character { get; set; }
    }
}
