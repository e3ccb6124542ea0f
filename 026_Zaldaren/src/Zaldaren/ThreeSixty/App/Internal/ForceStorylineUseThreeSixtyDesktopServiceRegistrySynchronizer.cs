/*
 * Keeps one feature's value in the common settings in step with a remote feature flag. The value
 * is written as "True" when the flag is on and deleted when it is off. It is left untouched while
 * the flag service is not ready or the flag is unresolved. It syncs once at construction and again
 * on each flags-changed event, and the module auto-activates it so this happens at start.
 */
using Zaldaren.Configuration;
using Serilog;

namespace Zaldaren.ThreeSixty.App.Internal
{
    internal sealed class ForceStorylineUseThreeSixtyDesktopServiceRegistrySynchronizer
    {
        private readonly ICommonSettings _commonSettings;
        private readonly ILaunchDarklyFeatureFlagRegistry _launchDarklyFeatureFlagRegistry;
        private readonly ILogger _logger;

        public ForceStorylineUseThreeSixtyDesktopServiceRegistrySynchronizer(ICommonSettings commonSettings, ILaunchDarklyFeatureFlagRegistry launchDarklyFeatureFlagRegistry, ILogger logger)
        {
            _commonSettings = commonSettings;
            _launchDarklyFeatureFlagRegistry = launchDarklyFeatureFlagRegistry;
            _logger = logger;

            // The handler is subscribed before the first sync, so a change raised right after
            // construction is not missed. Each event reruns the whole evaluation.
            _launchDarklyFeatureFlagRegistry.FlagsChanged += (_, _) => SyncRegistryFromLaunchDarkly();
            SyncRegistryFromLaunchDarkly();
        }

        private void SyncRegistryFromLaunchDarkly()
        {
            var feature = Features.ForceStorylineUseThreeSixtyDesktopService;
            var registryKeyName = feature.FeatureName;
            var evaluation = _launchDarklyFeatureFlagRegistry.Evaluate((IFeatureFlag<IMutability>)feature.AssociatedFlag);
            // With no client generation the flag service has not initialised. Returning keeps any
            // existing value instead of deleting it based on an unready evaluation.
            if (!evaluation.ClientGeneration.HasValue)
            {
                _logger.Debug("Skipping {RegistryKey} registry sync because LaunchDarkly is not ready", registryKeyName);
                return;
            }

            if (!evaluation.Value.HasValue)
            {
                _logger.Debug("Skipping {RegistryKey} registry sync because LaunchDarkly has not resolved the flag yet", registryKeyName);
                return;
            }

            if (evaluation.Value.Value)
            {
                _commonSettings.Write(registryKeyName, true.ToString());
                _logger.Information("Set {RegistryKey} registry value to force Storyline to use the Zaldaren 360 desktop service", registryKeyName);
                return;
            }

            // Only a resolved false reaches here, so the value is removed rather than written as
            // False.
            _commonSettings.Delete(registryKeyName);
            _logger.Information("Removed {RegistryKey} registry value so Storyline uses the default desktop service configuration", registryKeyName);
        }
    }
}
