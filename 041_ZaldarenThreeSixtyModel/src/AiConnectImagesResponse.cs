using MessagePack;
using Newtonsoft.Json;


namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// The AI connect images response.
    /// </summary>
    [MessagePackObject]
    [Newtonsoft.Json.JsonObject]
    public class AiConnectImagesResponse
    {
        [JsonProperty("outputs"), Key("Outputs")]
        public string[] Outputs { get; set; }

        [JsonProperty("status"), Key("Status")]
        public string Status { get; set; }

        [JsonProperty("outputDetails"), Key("OutputDetails")]
        public AiConnectImagesOutputDetails OutputDetails { get; set; }
    }
}
