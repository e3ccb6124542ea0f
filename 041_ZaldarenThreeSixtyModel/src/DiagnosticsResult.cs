/*
 * Holds the outcome of a diagnostics call for MessagePack, keyed by property names, and for
 * Newtonsoft JSON. In JSON the first three properties must be present but may be null, while
 * RawJson may be left out.
 */
using Newtonsoft.Json;
using MessagePack;

namespace Zaldaren.ThreeSixty.Model
{
    [MessagePackObject(keyAsPropertyName: true)]
    public sealed class DiagnosticsResult
    {
        [JsonProperty(Required = Required.AllowNull)]
        public int? StatusCode { get; set; }

        [JsonProperty(Required = Required.AllowNull)]
        public string ErrorMessage { get; set; }

        [JsonProperty(Required = Required.AllowNull)]
        public string ApiUrl { get; set; }

        [JsonProperty(Required = Required.Default)]
        public string RawJson { get; set; }
    }
}
