/*
 * Deserializes an error body with optional "code" and "error" fields, where ErrorCode prefers code
 * and falls back to error.
 */
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Api.Internal.Clients
{
    sealed class UnwatermarkErrorResponse
    {
        [JsonProperty("code")]
        public string? Code { get; set; }

        [JsonProperty("error")]
        public string? Error { get; set; }

        public string? ErrorCode => Code ?? Error;
    }
}
