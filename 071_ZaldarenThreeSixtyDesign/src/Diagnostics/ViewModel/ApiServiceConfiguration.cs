using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Design.Diagnostics.ViewModel
{
    /// <summary>
    /// The serializable configuration for an API service.
    /// </summary>
    public sealed class ApiServiceConfiguration
    {
        /// <summary>
        /// The name of the service.
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        public string ServiceName { get; set; }
        
        /// <summary>
        /// The default URI value for the service.
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        public string DefaultUriValue { get; set; }
        
        /// <summary>
        /// The service override URI value for the service.
        /// </summary>
        [JsonProperty(Required = Required.Default)]
        public string OverrideUriValue { get; set; } 
    }
}
