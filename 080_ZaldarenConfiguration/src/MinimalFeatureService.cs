using System.Collections.Generic;

namespace Zaldaren.Configuration;

/// <summary>
/// Minimal implementation of <see cref="IFeatureService"/> that only provides
/// access to a specific set of feature flags without requiring the full
/// feature service infrastructure.
/// </summary>
public class MinimalFeatureService(ISet<string> enabledFeatures) : IFeatureService
{
    /// <summary>
    /// Lookup by FeatureName only; membership follows the comparer of the supplied set, so a
    /// case-insensitive set ignores case.
    /// </summary>
    public bool IsAvailable(IFeature feature)
    {
        return enabledFeatures.Contains(feature.FeatureName);
    }

    /// <summary>
    /// Always false: nothing from this service can be edited in labs.
    /// </summary>
    public bool IsEditableInStorylineLabs(IFeature feature)
    {
        return false;
    }
}
