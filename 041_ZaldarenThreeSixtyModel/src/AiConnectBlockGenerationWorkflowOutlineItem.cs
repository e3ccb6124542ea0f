using MessagePack;
using Newtonsoft.Json;


namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// The AI connect block generation workflow outline item.
    /// </summary>
    [MessagePackObject]
    [Newtonsoft.Json.JsonObject]
    public class AiConnectBlockGenerationWorkflowOutlineItem
    {
        [JsonProperty("label"), Key("Label")]
        public string Label { get; set; }

        [JsonProperty("key"), Key("Key")]
        public string Key { get; set; }

        [JsonProperty("hasPreview"), Key("HasPreview")]
        public bool HasPreview { get; set; }
    }
}
