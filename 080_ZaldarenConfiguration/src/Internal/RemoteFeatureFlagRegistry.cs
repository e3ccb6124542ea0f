using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Configuration.Internal;

/// <summary>
/// The features the service has enabled for this user, kept in the channel settings so they hold
/// from one start to the next.
/// </summary>
internal sealed class RemoteFeatureFlagRegistry : FeatureFlagRegistry, IRemoteFeatureFlagRegistry
{
    private const string RegistryPath = "RemoteFeatureFlags";

    public RemoteFeatureFlagRegistry(ICommonChannelSettings settings)
        : base(settings)
    {
    }

    public bool IsEnabledRemotely(string key)
    {
        return bool.TryParse(GetRawValue($@"{RegistryPath}\{key}"), out var value) && value;
    }

    /// <summary>Replaces the stored list with the given feature names.</summary>
    public void SetEnabledFeatures(IEnumerable<string> featureNames)
    {
        foreach (var name in GetAllValues(RegistryPath).ToList())
        {
            Delete($@"{RegistryPath}\{name}");
        }

        foreach (var name in featureNames)
        {
            SetRawValue($@"{RegistryPath}\{name}", bool.TrueString);
        }
    }
}
