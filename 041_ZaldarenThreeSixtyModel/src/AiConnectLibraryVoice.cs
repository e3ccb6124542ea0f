using MessagePack;
using Newtonsoft.Json;


namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// The AI connect library voice.
    /// </summary>
    [MessagePackObject]
    [Newtonsoft.Json.JsonObject]
    public class AiConnectLibraryVoice
    {
        [JsonProperty("publicOwnerId"), Key("PublicOwnerId")]
        public string PublicOwnerId { get; set; }

        [JsonProperty("voiceId"), Key("VoiceId")]
        public string VoiceId { get; set; }

        [JsonProperty("dateUnix"), Key("DateUnix")]
        public int DateUnix { get; set; }

        [JsonProperty("name"), Key("Name")]
        public string Name { get; set; }

        [JsonProperty("accent"), Key("Accent")]
        public string Accent { get; set; }

        [JsonProperty("gender"), Key("Gender")]
        public string Gender { get; set; }

        [JsonProperty("age"), Key("Age")]
        public string Age { get; set; }

        [JsonProperty("descriptive"), Key("Descriptive")]
        public string Descriptive { get; set; }

        [JsonProperty("useCase"), Key("UseCase")]
        public string UseCase { get; set; }

        [JsonProperty("category"), Key("Category")]
        public string Category { get; set; }

        [JsonProperty("language"), Key("Language")]
        public string Language { get; set; }

        [JsonProperty("description"), Key("Description")]
        public string Description { get; set; }

        [JsonProperty("previewUrl"), Key("PreviewUrl")]
        public string PreviewUrl { get; set; }

        [JsonProperty("usageCharacterCountOneYear"), Key("UsageCharacterCountOneYear")]
        public long UsageCharacterCountOneYear { get; set; }

        [JsonProperty("usageCharacterCountSevenDays"), Key("UsageCharacterCountSevenDays")]
        public long UsageCharacterCountSevenDays { get; set; }

        [JsonProperty("playApiUsageCharacterCountOneYear"), Key("PlayApiUsageCharacterCountOneYear")]
        public long PlayApiUsageCharacterCountOneYear { get; set; }

        [JsonProperty("clonedByCount"), Key("ClonedByCount")]
        public long ClonedByCount { get; set; }

        [JsonProperty("rate"), Key("Rate")]
        public double Rate { get; set; }

        [JsonProperty("liveModerationEnabled"), Key("LiveModerationEnabled")]
        public bool LiveModerationEnabled { get; set; }

        [JsonProperty("isFeatured"), Key("IsFeatured")]
        public bool IsFeatured { get; set; }

        [JsonProperty("noticePeriod"), Key("NoticePeriod")]
        public int? NoticePeriod { get; set; }

        [JsonProperty("imageUrl"), Key("ImageUrl")]
        public string ImageUrl { get; set; }
    }
}
