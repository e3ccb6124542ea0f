using Newtonsoft.Json;

namespace ElbeLia.TeamSlides
{
    /// <summary>
    /// Package details read from the cloud response.
    /// </summary>
    internal sealed class Package
    {
        /// <summary>
        /// The file size, in bytes, of the package that has been uploaded to the cloud.
        /// </summary>
        [JsonProperty(Required = Required.DisallowNull)]
        public ulong FileSize
        {
            get;
            set;
        }
    }
}
