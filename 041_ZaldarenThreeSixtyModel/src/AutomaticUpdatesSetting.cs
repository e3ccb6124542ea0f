/*
 * Reports whether automatic updates are on for the current user, with an enterprise override able
 * to force them off. Two setting properties read the same registry key: a bool holding the user's
 * choice, and a string that maps that choice to an analytics label. Writes go through the bool
 * property's chain, which raises SettingUpdated. Construction sends the current label to legacy
 * analytics once.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Configuration;
using Zaldaren.Model;
using Zaldaren.UserSettings;
using Zaldaren.UserSettings.PropertyWrappers;
using Microsoft.Extensions.Options;

namespace Zaldaren.ThreeSixty.Model;

public sealed class AutomaticUpdatesSetting : IAutomaticUpdatesSetting
{
    private const string IsAutomaticUpdatesEnabledKey = nameof(IsAutomaticUpdatesEnabled);

    private readonly IEnterpriseOverrides enterpriseOverrides;
    private readonly ILegacyAnalytics analytics;

    private readonly ISettingProperty<bool> isAutomaticUpdatesEnabled;
    private readonly ISettingProperty<string> analyticsValue;

    public event Action<object, bool>? SettingUpdated;

    public bool IsAutomaticUpdatesEnabled
    {
        get
        {
            // The override only affects reads: the setter below still stores the user's value, so
            // after setting true this getter can still return false.
            if (enterpriseOverrides.AreAutomaticUpdatesDisabled)
            {
                return false;
            }

            return isAutomaticUpdatesEnabled.Value;
        }
        set
        {
            isAutomaticUpdatesEnabled.Value = value;
        }
    }

    public AutomaticUpdatesSetting(ISettings settings,
                                   IEnterpriseOverrides enterpriseOverrides,
                                   ILegacyAnalytics analytics,
                                   IOptionsMonitor<UpdatesSettings>? updatesSettings = null,
                                   ISettingsUpdater? settingsUpdater = null)
    {
        this.enterpriseOverrides = enterpriseOverrides;
        this.analytics = analytics;

        // Starts from the registry with default true, then ties reads and writes to
        // UpdatesSettings.AutomaticUpdates; the writer copies the current record with only that
        // field replaced. The AfterSetting step is what raises SettingUpdated.
        this.isAutomaticUpdatesEnabled = settings
            .FromRegistry(IsAutomaticUpdatesEnabledKey,
                          legacyTryParser: bool.TryParse,
                          defaultValue: true)
            .Modernize(updatesSettings,
                       (UpdatesSettings us) => us.AutomaticUpdates,
                       settingsUpdater,
                       (UpdatesSettings current, bool value) => current with { AutomaticUpdates = value })
            .AfterSetting(value => SettingUpdated?.Invoke(this, value))
            .SkipSettingEqualValue();

        // NOTE: This is a boolean, but for analytics purposes we log that it is enabled for the current user or disabled for everyone.
        // Because of that we use a string property.
        this.analyticsValue = settings
                               .FromRegistry(IsAutomaticUpdatesEnabledKey,
                                             legacyTryParser: (string registryValue, out string returnValue) =>
                                             {
                                                 // Parsing "True" gives "enabled for current user".
                                                 // Unparseable text leaves isEnabled false, so
                                                 // returnValue becomes "not enabled for current user"
                                                 // while false is returned.
                                                 bool result = bool.TryParse(registryValue, out bool isEnabled);
                                                 returnValue = GetAnalyticsString(isEnabled);
                                                 return result;
                                             },
                                             defaultValue: "enabled")
                               .Modernize(updatesSettings,
                                          (UpdatesSettings us) => GetAnalyticsString(us.AutomaticUpdates));


        // This call must stay after both properties are assigned, because GetAnalyticsValue reads
        // analyticsValue.
        TrackAnalytics("automatic-updates");
    }

    public string GetAnalyticsValue()
    {
        // The enterprise override wins over the stored label, matching the getter of
        // IsAutomaticUpdatesEnabled.
        if (enterpriseOverrides.AreAutomaticUpdatesDisabled)
        {
            return "disabled for all users";
        }

        return analyticsValue.Value;
    }

    private string GetAnalyticsString(bool isEnabled)
    {
        return isEnabled ? "enabled for current user" : "not enabled for current user";
    }

    private void TrackAnalytics(string analyticsEvent)
    {
        analytics.Track(analyticsEvent, new Dictionary<string, object>
        {
            ["is-automatic-updates-enabled"] = GetAnalyticsValue()
        });
    }
}
