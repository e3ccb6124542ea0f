/*
 * Removes stored early-access entries whose names are no longer known early-access feature names,
 * logging the start and each removal.
 */
using Serilog;
using System.Collections.Generic;

namespace Zaldaren.Configuration.Internal;

/// <inheritdoc />
internal sealed class EarlyAccessFeatureFlagRegistry(
    ICommonChannelSettings settings,
    ILogger logger)
    : LocalFeatureFlagRegistry(settings), IEarlyAccessFeatureFlagRegistry
{
    /// <inheritdoc />
    protected override string RegistryPath => "EarlyAccessFeatureFlags";

    /// <inheritdoc />
    public void Cleanup()
    {
        logger.Information("Starting cleanup of early access features.");
        IEnumerable<string>? allKeys = this.GetAllValues(this.RegistryPath);
        // Null means nothing is stored under the path, so cleanup returns early.
        if (allKeys is null)
        {
            return;
        }

        foreach (var featureName in allKeys)
        {
            // Known early-access names are kept; every other name is set to null.
            if (Features.EarlyAccessFeatureNames.Contains(featureName))
            {
                continue;
            }

            logger.Information("Removing {EarlyAccessFeature} from early access.", featureName);
            this.SetValue(featureName, null);
        }
    }
}
