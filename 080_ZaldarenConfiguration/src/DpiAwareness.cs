/*
 * Reports whether DPI awareness is requested, worked out once on first read. It also records
 * separately whether it was actually switched on through MarkEnabled.
 */
using System;
using Zaldaren.Configuration.Internal;
using Zaldaren.Doubles.Win32;

namespace Zaldaren.Configuration;

public static class DpiAwareness
{
    public const int DesignDpi = 96;
    /// <summary>
    /// Lazy fixes the answer at the first read, so later changes to flags or the feature service
    /// are not seen.
    /// </summary>
    private static readonly Lazy<bool> IsRequestedValue = new(ReadIsRequested);

    public static bool IsRequested => IsRequestedValue.Value;

    public static bool IsEnabled { get; private set; }

    public static void MarkEnabled()
    {
        IsEnabled = true;
    }

    private static bool ReadIsRequested()
    {
        // Once the feature service exists it decides. Before that, the local registry and app
        // config are read directly.
        if (Instances.FeatureService is not null)
        {
            return Features.DpiAware.IsAvailable();
        }

        var commonChannelSettings = new CommonChannelRegistrySettings(
            new BuildConfigurationWrapper(),
            new RegistryUtils(new RegistryWrapper()));
        var appSettings = new ConfigurationManagerWrapper();

        var localRegistry = new LocalFeatureFlagRegistry(commonChannelSettings);
        string? appSetting = appSettings.GetValue("DpiAware");

        // A local registry value, true or false, always wins. Only when it is absent does the
        // DpiAware app setting count, and a missing or unparsable setting gives false.
        return localRegistry.GetValue("DpiAware") ??
               (bool.TryParse(appSetting, out bool value) && value);
    }
}
