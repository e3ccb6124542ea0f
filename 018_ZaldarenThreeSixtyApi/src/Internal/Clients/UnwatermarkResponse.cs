/*
 * Deserializes a JSON body whose "results" array holds ResultJson entries.
 */
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Api.Internal.Clients
{
    sealed class UnwatermarkResponse
    {
        [JsonProperty("results")]
        public ResultJson[] Results { get; set; } = null!;
    }
}
