namespace ElbeLia.Internal
{
    using System;
    using Zaldaren.Configuration;
    using ElbeLia.CloudManager;
    using Zaldaren.ThreeSixty.Remoting.Model;
    using Serilog;

    /// <summary>
    /// Decides whether Storyline talks to the separate 360 desktop app instead of its own bundled
    /// service.
    /// </summary>
    internal sealed class StorylineDesktopServiceConfiguration : IDesktopServiceConfiguration
    {
        private readonly bool forceUseThreeSixtyDesktopService;
        private readonly Lazy<ICloudProjectAvailability> cloudProjectAvailability;

        /// <summary>
        /// True when forced by the registry override, or when the bundling feature is unavailable;
        /// the feature check runs on every read, the override only once at construction.
        /// </summary>
        public bool IsBundledWithThreeSixtyApp =>
            // Force on means force storyline to use the 360 app.
            this.forceUseThreeSixtyDesktopService ||
            // If the flag is not available, then it means
            // Storyline Desktop Service is not bundled with Storyline.
            !Features.DesktopServiceBundledWithStoryline.IsAvailable();

        /// <summary>
        /// Forces the lazy availability object on first read, so construction itself never touches
        /// cloud state.
        /// </summary>
        public bool IsCloudManagerAvailable => this.cloudProjectAvailability.Value.IsAvailable;

        public StorylineDesktopServiceConfiguration(Lazy<ICloudProjectAvailability> cloudProjectAvailability)
        {
            this.cloudProjectAvailability = cloudProjectAvailability;

            // Default to false
            this.forceUseThreeSixtyDesktopService = RegistryHelper
                .ReadFromCommonSettingsRegistryPath(Features.ForceStorylineUseThreeSixtyDesktopService.FeatureName, null) is object value ?
                    (value is bool boolValue ? boolValue
                        : (value is string stringValue && bool.TryParse(stringValue, out var parsed) ? parsed
                        : false)) : false;
        }
    }
}
