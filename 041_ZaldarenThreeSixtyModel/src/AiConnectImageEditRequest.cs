using MessagePack;
using Newtonsoft.Json;


namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// The AI connect image edit request.
    /// </summary>
    [MessagePackObject]
    [Newtonsoft.Json.JsonObject]
    public class AiConnectImageEditRequest
    {
        [JsonProperty("modelId"), Key("ModelId")]
        public string ModelId { get; set; }

        [JsonProperty("imagePrompt"), Key("ImagePrompt")]
        public string ImagePrompt { get; set; }

        [JsonProperty("count"), Key("Count")]
        public int Count { get; set; }

        [JsonProperty("imageResolution"), Key("ImageResolution")]
        public string ImageResolution { get; set; }

        [JsonProperty("shouldAutoDetectImageRatio"), Key("ShouldAutoDetectImageRatio")]
        public bool ShouldAutoDetectImageRatio { get; set; }

        [JsonProperty("imageSize"), Key("ImageSize")]
        public string ImageSize { get; set; }

        [JsonProperty("imageAspectRatio"), Key("ImageAspectRatio")]
        public string ImageAspectRatio { get; set; }

        [JsonProperty("baseImages"), Key("BaseImages")]
        public string[] BaseImages { get; set; }

        [JsonProperty("produceTransparentImage"), Key("ProduceTransparentImage")]
        public bool ProduceTransparentImage { get; set; }

        [JsonProperty("promptExpansion"), Key("PromptExpansion")]
        public string PromptExpansion { get; set; }

        [JsonProperty("metadata"), Key("Metadata")]
        public AiConnectMetadata Metadata { get; set; }
    }
}
