using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    /// <summary>
    /// Stored per API in JSON; ApiName and DefaultUriValue must be present or deserialising fails.
    /// </summary>
    internal sealed class ApiUriConfiguration
    {
        // Required has been explicitly set to allow the deserialiser to deserialise configurations that are written in an older (incompatible)
        // format without requiring the user to even be aware that there's an error and take manual action.
        [JsonProperty(Required = Required.Always)] public string ApiName { get; set; }
        [JsonProperty(Required = Required.Always)] public string DefaultUriValue { get; set; }

        /// <summary>
        /// Optional fields fall back to their type defaults when absent, so a missing
        /// DefaultApiVersion reads as 0.
        /// </summary>
        [JsonProperty(Required = Required.Default)] public byte DefaultApiVersion { get; set; }

        [JsonProperty(Required = Required.Default)] public string OverrideUriValue { get; set; }
        /// <summary>
        /// Null means no version override was saved, as distinct from an explicit value.
        /// </summary>
        [JsonProperty(Required = Required.Default)] public byte? OverrideApiVersion { get; set; }

        /// <summary>
        /// Controls whether or not the detail logging mode for the corresponding API is to be enabled.
        /// </summary>
        [JsonProperty(Required = Required.Default)] public bool? LoggerEnabled { get; set; }

        // Its value is derived from two underlying values; the override value and the version.
        [JsonIgnore] public bool IsOverrideInEffect
        {
            // For example, with DefaultApiVersion 2, an OverrideApiVersion of 2 and a blank
            // OverrideUriValue means no override is in effect, while 3 means one is.
            get => !string.IsNullOrWhiteSpace(OverrideUriValue) || (OverrideApiVersion.HasValue && OverrideApiVersion.Value != DefaultApiVersion);
        }
    }
}
