/*
 * Pairs a feature with its display metadata. When none is given, defaults come from the feature's
 * name and description, with the weekly change-log learn-more id.
 */
using Zaldaren;
using Zaldaren.Configuration;

namespace ElbeLia.StorylineLabs;

public class EarlyAccessFeatureWrapper
{
    public IFeature Feature { get; }
    public EarlyAccessFeatureMetadata Metadata { get; }

    public EarlyAccessFeatureWrapper(IFeature feature, EarlyAccessFeatureMetadata metadata)
    {
        Feature = feature;
        Metadata = metadata ?? new EarlyAccessFeatureMetadata(feature.FeatureName, feature.Description, feature.Description, InProductContentId.StorylineWeeklyUpdateChangeLog);
    }
}
