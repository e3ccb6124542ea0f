using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Api.Internal.Clients
{
    /// <summary>
    /// One asset's entry in the unwatermark reply.
    /// </summary>
    sealed class ResultJson
    {
        [JsonProperty("asset_id")]
        public string AssetId { get; set; }

        [JsonProperty("outcome")]
        public string Outcome { get; set; }

        [JsonProperty("rendition")]
        public RenditionJson Rendition { get; set; }
    }
}
