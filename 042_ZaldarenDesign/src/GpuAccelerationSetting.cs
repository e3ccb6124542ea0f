/*
 * Exposes a single boolean user setting that turns GPU acceleration off. The constructor builds
 * the setting from a registry value in the product-channel settings, read with bool.TryParse and
 * defaulting to false. It then wraps that setting with Modernize, which links it to the
 * DisableGpuAcceleration field of the advanced settings and their persistence, and finally with
 * SkipSettingEqualValue. Reads and writes of the public properties all go through that wrapped
 * chain.
 */
using Zaldaren.Configuration;
using Zaldaren.UserSettings;
using Zaldaren.UserSettings.PropertyWrappers;
using Microsoft.Extensions.Options;

namespace Zaldaren.Design;

/// <summary>
/// Strongly-typed access to the GPU acceleration setting.
/// </summary>
public sealed class GpuAccelerationSetting
{
    /// <summary>
    /// Name of the registry value read through the product-channel settings.
    /// </summary>
    private const string DisableGpuAccelerationKey = "DisableGpuAcceleration";

    private readonly ISettingProperty<bool> isGpuAccelerationDisabled;

    public bool IsGpuAccelerationDisabled
    {
        get => isGpuAccelerationDisabled.Value;
        set => isGpuAccelerationDisabled.Value = value;
    }

    /// <summary>
    /// Inverse convenience for code that prefers the "enabled" phrasing.
    /// </summary>
    public bool IsGpuAccelerationEnabled => !IsGpuAccelerationDisabled;

    public GpuAccelerationSetting(
        IProductChannelSettings settings,
        IOptionsMonitor<Zaldaren.UserSettings.AdvancedSettings> advancedSettings = null,
        ISettingsPersistence settingsPersistence = null)
    {
        // updatePartial uses a record with-expression. It produces a copy of the current advanced
        // settings in which only DisableGpuAcceleration changes, and the copy is handed to
        // Modernize.
        isGpuAccelerationDisabled = SettingProperty.FromRegistry<bool, IProductChannelSettings>(
                settings, DisableGpuAccelerationKey, bool.TryParse, defaultValue: false)
            .Modernize(
                advancedSettings,
                getFromStored: static advSettings => advSettings.DisableGpuAcceleration,
                settingsPersistence,
                updatePartial: static (current, value) => current with { DisableGpuAcceleration = value })
            .SkipSettingEqualValue();
    }
}
