using MessagePack;
using Newtonsoft.Json;


namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// The AI connect metadata.
    /// </summary>
    [MessagePackObject]
    [Newtonsoft.Json.JsonObject]
    public class AiConnectMetadata
    {
        [JsonProperty("applicationSource"), Key("ApplicationSource")]
        public string ApplicationSource { get; set; }

        [JsonProperty("resourceType"), Key("ResourceType")]
        public string ResourceType { get; set; }

        [JsonProperty("resourceId"), Key("ResourceId")]
        public string ResourceId { get; set; }

        [JsonProperty("courseId"), Key("CourseId")]
        public string CourseId { get; set; }

        [JsonProperty("interactionSetId"), Key("InteractionSetId")]
        public string InteractionSetId { get; set; }

        [JsonProperty("blockId"), Key("BlockId")]
        public string BlockId { get; set; }
    }
}
