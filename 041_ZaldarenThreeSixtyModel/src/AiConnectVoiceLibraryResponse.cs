using System.Collections.Generic;
using MessagePack;
using Newtonsoft.Json;


namespace Zaldaren.ThreeSixty.Model
{
    /// <summary>
    /// Response model for an AI connect voice library
    /// </summary>
    [MessagePackObject]
    [Newtonsoft.Json.JsonObject]
    public class AiConnectVoiceLibraryResponse
    {
        /// <summary>
        /// A JSON list of voices
        /// </summary>
        [JsonProperty("voices"), Key("Voices")]
        public List<AiConnectLibraryVoice>? Voices { get; set; }

        /// <summary>
        /// Specifies whether there are more voices available to fetch from the library.
        /// </summary>
        [JsonProperty("has_more"), Key("HasMore")]
        public bool HasMore { get; set; }

        /// <summary>
        /// The ID of the last voice in the query.
        /// </summary>
        [JsonProperty("last_sort_id"), Key("LastSortId")]
        public string? LastSortId { get; set; }
    }
}
