/*
 * Static access points to configuration services. Most are assigned from the OnActivated callbacks
 * of the Autofac modules that register them, so each reads null until its registration is
 * activated. All setters are internal except CultureSetting's.
 */
using Zaldaren.Configuration.Internal;

namespace Zaldaren.Configuration;

public static class Instances
{
    public static IApiUriSettingsService ApiUriSettingsService { get; internal set; }
    public static IBuildConfiguration BuildConfiguration { get; internal set; }
    public static ICultureSetting CultureSetting { get; set; }
    public static IFeatureFlagService FeatureFlagService { get; internal set; }
    public static IFeatureService FeatureService { get; internal set; }

    internal static ProductInformationBase ProductInformation { get; set; }

    public static Doubles.IO.IFileSystem FileSystem { get; internal set; }

    /// <summary>
    /// Returns the internal ProductInformation object through its interface, so it shares that
    /// property's null state.
    /// </summary>
    public static IProductInformationBase ProductInformationBase => ProductInformation;

    public static ISettings Settings { get; internal set; }
    public static IThreeSixtyEnvironmentSettings ThreeSixtyEnvironmentSettings { get; internal set; }
}
