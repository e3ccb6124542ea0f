/*
 * Exposes three enterprise switches for updates. The minimum-version switch is read once from the
 * local machine settings at construction and kept. The two update switches are property objects
 * that combine a registry value, defaulting to false, with an optional UpdatesSettings monitor.
 * They are read through their Value on each access.
 */
using Zaldaren.Configuration;
using Zaldaren.UserSettings;
using Zaldaren.UserSettings.PropertyWrappers;
using Microsoft.Extensions.Options;

namespace Zaldaren.ThreeSixty.Model;

public sealed class EnterpriseOverrides : IEnterpriseOverrides
{
    /// <summary>
    /// These value names are public so other code can refer to the same registry entries the
    /// constructor reads.
    /// </summary>
    public const string DisableUpdatesValueName = "DisableUpdates";
    public const string DisableMinimumVersionValueName = "DisableMinimumVersion";
    public const string DisableAutomaticUpdatesKey = "DisableAutomaticUpdates";

    private readonly ISettingProperty<bool> areUpdatesDisabled;
    private readonly ISettingProperty<bool> areAutomaticUpdatesDisabled;

    public bool AreUpdatesDisabled => areUpdatesDisabled.Value;

    public bool IsMinimumVersionDisabled { get; }

    public bool AreAutomaticUpdatesDisabled => areAutomaticUpdatesDisabled.Value;

    public EnterpriseOverrides(IReadOnlySettings settings, IOptionsMonitor<UpdatesSettings> updatesSettings = null)
    {
        // RTW doesn't currently use this value so read it here as it's only needed for the update
        // check freeze scenario - we always want the registry value here as the file one has not been loaded yet
        IsMinimumVersionDisabled = CheckIfDisabled(settings, DisableMinimumVersionValueName);
        areUpdatesDisabled = SettingProperty.Modernize(
            SettingProperty.FromRegistry(settings, DisableUpdatesValueName, bool.TryParse, false, PreferredRegistry.LocalMachine),
            updatesSettings,
            (UpdatesSettings us) => us.Disabled);
        areAutomaticUpdatesDisabled = SettingProperty.Modernize(
            SettingProperty.FromRegistry(settings, DisableAutomaticUpdatesKey, bool.TryParse, false, PreferredRegistry.LocalMachine),
            updatesSettings,
            (UpdatesSettings us) => us.DisableAutomaticUpdates);
    }

    /// <summary>
    /// Formatting the read value with string.Format turns null into an empty string, which fails to
    /// parse, so a missing value gives false. For example, "True" or "true" gives true, but "1"
    /// gives false.
    /// </summary>
    private static bool CheckIfDisabled(IReadOnlySettings settings, string propertyName)
    {
        var property = settings.Read(propertyName, null, PreferredRegistry.LocalMachine);
        return bool.TryParse(string.Format("{0}", property), out var parsedBool) && parsedBool;
    }
}
