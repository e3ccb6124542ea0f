using Zaldaren.ThreeSixty.Model;
using Newtonsoft.Json;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    /// <summary>
    /// Implements <see cref="IPlatform"/>
    /// </summary>
    public sealed class Platform: IPlatform
    {
        /// <summary>
        /// Gets the platform operating system required for this package.
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        public PlatformOs Os { get; private set; }

        /// <summary>
        /// Gets the platform type required for this package.
        /// </summary>
        [JsonProperty(Required = Required.Always)]
        public PlatformType Type { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Platform"/> class.
        /// </summary>
        public Platform() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="Platform"/> class.
        /// </summary>
        public Platform(PlatformOs os, PlatformType type)
        {
            // Sets values outside JSON deserialization; the parameterless constructor is used when
            // reading from JSON, with both properties still required.
            Os = os;
            Type = type;
        }
    }
}
