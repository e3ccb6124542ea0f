using MessagePack;
using Newtonsoft.Json;


namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// Sharing information for the voice.
    /// </summary>
    [MessagePackObject]
    [Newtonsoft.Json.JsonObject]
    public class AiConnectVoiceSharing
    {
        /// <summary>
        /// The sharing status of the voice. (BaseVoiceSharingStatus)
        /// </summary>
        [JsonProperty("status"), Key("Status")]
        public string? Status { get; set; }

        /// <summary>
        /// Notice period for the voice in days.
        /// </summary>
        [JsonProperty("notice_period"), Key("NoticePeriod")]
        public int? NoticePeriod { get; set; }

        /// <summary>
        /// The avatar category of the voice.
        /// </summary>
        [JsonProperty("category"), Key("Category")]
        public string? Category { get; set; }

        /// <summary>
        /// The public owner's id.
        /// </summary>
        [JsonProperty("public_owner_id"), Key("PublicOwnerId")]
        public string? PublicOwnerId { get; set; }

        /// <summary>
        /// The voice id of voice from which this voice is derived.
        /// </summary>
        [JsonProperty("original_voice_id"), Key("OriginalVoiceId")]
        public string? OriginalVoiceId { get; set; }

        /// <summary>
        /// Name of the voice.
        /// </summary>
        [JsonProperty("name"), Key("Name")]
        public string? Name { get; set; }

        /// <summary>
        /// Unix timestamp indicating when the voice will be disabled.
        /// </summary>
        [JsonProperty("disable_at_unix"), Key("DisableAtUnix")]
        public int? DisableAtUnix { get; set; }
    }
}
