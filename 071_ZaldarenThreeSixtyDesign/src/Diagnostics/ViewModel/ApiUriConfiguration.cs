using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Design.Diagnostics.ViewModel
{
    /// <summary>
    /// One API's stored address settings, read from the service's JSON; ApiName and DefaultUriValue
    /// must be present or deserialising fails.
    /// </summary>
    public sealed class ApiUriConfiguration
    {
        [JsonProperty(Required = Required.Always)] public string ApiName { get; set; }
        [JsonProperty(Required = Required.Always)] public string DefaultUriValue { get; set; }
        [JsonProperty(Required = Required.Default)] public byte DefaultApiVersion { get; set; }
        [JsonProperty(Required = Required.Default)] public string OverrideUriValue { get; set; }
        [JsonProperty(Required = Required.Default)] public byte? OverrideApiVersion { get; set; }
        [JsonProperty(Required = Required.Default)] public bool? LoggerEnabled { get; set; }
    }
}
