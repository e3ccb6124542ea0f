/*
 * Extension methods that forward feature queries to the shared static feature service.
 */
namespace Zaldaren.Configuration;

public static class FeatureExtensions
{
    public static bool IsAvailable(this IFeature feature)
    {
        return Instances.FeatureService.IsAvailable(feature);
    }

    public static bool IsEditableInStorylineLabs(this IFeature feature)
    {
        return Instances.FeatureService.IsEditableInStorylineLabs(feature);
    }

    public static bool IsAvailable(this IFeature feature, bool defaultWhenTesting)
    {
        // Returns defaultWhenTesting when no feature service has been set, whereas the other two
        // methods require it to be set.
        return Instances.FeatureService?.IsAvailable(feature) ?? defaultWhenTesting;
    }
}
