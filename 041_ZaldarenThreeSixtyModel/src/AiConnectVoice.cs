using System.Collections.Generic;
using MessagePack;
using Newtonsoft.Json;


namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// A detailed model for an AI connect voice
    /// </summary>
    [MessagePackObject]
    [Newtonsoft.Json.JsonObject]
    public class AiConnectVoice
    {
        /// <summary>
        /// ID of the voice.
        /// </summary>
        [JsonProperty("id"), Key("Id")]
        public string? Id { get; set; }

        /// <summary>
        /// Name of the voice.
        /// </summary>
        [JsonProperty("name"), Key("Name")]
        public string? Name { get; set; }

        /// <summary>
        /// Avatar category of the voice.
        /// </summary>
        [JsonProperty("category"), Key("Category")]
        public string? Category { get; set; }

        /// <summary>
        /// Voice description.
        /// </summary>
        [JsonProperty("description"), Key("Description")]
        public string? Description { get; set; }

        /// <summary>
        /// A JSON A map of labels that are associated with the voice. The labels are key-value pairs and can be used to tag voices by different attributes (e.g. age, gender, language).
        /// </summary>
        [JsonProperty("labels"), Key("Labels")]
        public Dictionary<string, string>? Labels { get; set; }

        /// <summary>
        /// High quality base model ids.
        /// </summary>
        [JsonProperty("high_quality_base_model_ids"), Key("HighQualityBaseModelIds")]
        public List<string>? HighQualityBaseModelIds { get; set; }

        /// <summary>
        /// Fine tuning information for the voice.
        /// </summary>
        [JsonProperty("fine_tuning"), Key("FineTuning")]
        public AiConnectVoiceFineTuning? FineTuning { get; set; }
        
        /// <summary>
        /// Preview URL of the voice.
        /// </summary>
        [JsonProperty("preview_url"), Key("PreviewUrl")]
        public string? PreviewUrl { get; set; }

        /// <summary>
        /// Sharing information for the voice.
        /// </summary>
        [JsonProperty("sharing"), Key("Sharing")]
        public AiConnectVoiceSharing? Sharing { get; set; }

        /// <summary>
        /// Specifies whether the voice is considered legacy.
        /// </summary>
        [JsonProperty("is_legacy"), Key("IsLegacy")]
        public bool IsLegacy { get; set; }
    }
}
