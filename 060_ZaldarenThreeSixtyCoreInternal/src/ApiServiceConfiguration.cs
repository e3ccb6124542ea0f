/*
 * JSON configuration entry for one named service. ServiceName and DefaultUriValue must be present,
 * while OverrideUriValue may be omitted and then stays null.
 */
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class ApiServiceConfiguration
    {
        [JsonProperty(Required = Required.Always)]
        public string ServiceName { get; set; }

        [JsonProperty(Required = Required.Always)]
        public string DefaultUriValue { get; set; }

        [JsonProperty(Required = Required.Default)]
        public string OverrideUriValue { get; set; }
    }
}
