using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Api.Internal.Clients
{
    /// <summary>
    /// The clean rendition named in an unwatermark reply.
    /// </summary>
    sealed class RenditionJson
    {
        [JsonProperty("rendition_id")]
        public string RenditionId { get; set; }

        [JsonProperty("url")]
        public string Url { get; set; }

        [JsonProperty("checksum")]
        public string Checksum { get; set; }

        [JsonProperty("duration_ms")]
        public long? DurationMs { get; set; }
    }
}
