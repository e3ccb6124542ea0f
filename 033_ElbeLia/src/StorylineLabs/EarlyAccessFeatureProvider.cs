/*
 * Builds one wrapper for each entry in the global early access feature list, keeping that list's
 * order. Each wrapper is paired with metadata looked up by feature name.
 */
using Zaldaren.Configuration;

using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace ElbeLia.StorylineLabs;

[ExcludeFromCodeCoverage(Justification = "The distribution of early access features across containers is easily asserted upon inspection. Test double will guard against configuration changes.")]
public sealed class EarlyAccessFeatureProvider : IEarlyAccessFeatureProvider
{
    private readonly IDictionary<string, EarlyAccessFeatureMetadata> featureMetadataMap = new Dictionary<string, EarlyAccessFeatureMetadata>();

    public IEnumerable<EarlyAccessFeatureWrapper> GetEarlyAccessFeatures()
    {
        var wrappers = new List<EarlyAccessFeatureWrapper>();
        foreach (var feature in Features.EarlyAccessFeatures)
        {
            // A name missing from the map passes null metadata, and the wrapper then builds
            // default metadata from the feature itself.
            wrappers.Add(new EarlyAccessFeatureWrapper(feature, featureMetadataMap.TryGetValue(feature.FeatureName, out var value) ? value : null));
        }
        return wrappers;
    }
}
