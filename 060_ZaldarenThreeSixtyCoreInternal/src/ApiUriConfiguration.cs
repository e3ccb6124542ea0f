/*
 * JSON configuration entry for one named API, with a required default URI and an optional override
 * URI, API version and logger flag.
 */
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class ApiUriConfiguration
    {
        [JsonProperty(Required = Required.Always)]
        public string ApiName { get; set; }

        [JsonProperty(Required = Required.Always)]
        public string DefaultUriValue { get; set; }

        /// <summary>
        /// Non-nullable, so a missing value deserializes as 0.
        /// </summary>
        [JsonProperty(Required = Required.Default)]
        public byte DefaultApiVersion { get; set; }

        [JsonProperty(Required = Required.Default)]
        public string OverrideUriValue { get; set; }

        /// <summary>
        /// Nullable, unlike DefaultApiVersion, so an absent override is distinguishable from
        /// version 0.
        /// </summary>
        [JsonProperty(Required = Required.Default)]
        public byte? OverrideApiVersion { get; set; }

        [JsonProperty(Required = Required.Default)]
        public bool? LoggerEnabled { get; set; }
    }
}
