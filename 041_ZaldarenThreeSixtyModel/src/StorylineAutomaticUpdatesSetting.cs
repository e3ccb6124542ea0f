/*
 * Exposes the Storyline automatic-updates preference as a bool that enterprise policy can force
 * off, and as a text label for analytics. Two setting properties share one registry key: one
 * parses a bool, the other maps it to a label, and both are linked through Modernize to the
 * StorylineAutomaticUpdates member of UpdatesSettings. The constructor then sends one analytics
 * event with the label.
 */
using System;
using System.Collections.Generic;

using Zaldaren.Configuration;
using Zaldaren.Model;
using Zaldaren.UserSettings;
using Zaldaren.UserSettings.PropertyWrappers;

using Microsoft.Extensions.Options;

namespace Zaldaren.ThreeSixty.Model;

public sealed class StorylineAutomaticUpdatesSetting : IStorylineAutomaticUpdatesSetting
{
    private const string IsStorylineAutomaticUpdatesEnabledKey = "IsStorylineAutomaticUpdatesEnabled";

    private readonly IEnterpriseOverrides enterpriseOverrides;
    private readonly ILegacyAnalytics analytics;

    private readonly ISettingProperty<bool> isStorylineAutomaticUpdatesEnabled;
    private readonly ISettingProperty<string> analyticsValue;

    public StorylineAutomaticUpdatesSetting(ISettings settings,
                                            IEnterpriseOverrides enterpriseOverrides,
                                            ILegacyAnalytics analytics,
                                            IOptionsMonitor<UpdatesSettings>? updatesSettings = null,
                                            ISettingsUpdater? settingsUpdater = null)
    {
        this.enterpriseOverrides = enterpriseOverrides;
        this.analytics = analytics;

        // The with-expression yields a copy of the current UpdatesSettings that differs only in
        // StorylineAutomaticUpdates. Each set runs the AfterSetting callback, which raises
        // SettingUpdated.
        isStorylineAutomaticUpdatesEnabled = settings.FromRegistry<bool, ISettings>(IsStorylineAutomaticUpdatesEnabledKey, bool.TryParse).Modernize(updatesSettings,
            us => us.StorylineAutomaticUpdates,
            settingsUpdater,
            (current, value) => current with
            {
                StorylineAutomaticUpdates = value
            }).AfterSetting(value => SettingUpdated?.Invoke(this, value)).SkipSettingEqualValue();

        analyticsValue = settings.FromRegistry<string, ISettings>(IsStorylineAutomaticUpdatesEnabledKey, (string registryValue, out string returnValue) =>
        {
            // For registry text such as "yes", TryParse fails and parsedValue stays false, so
            // returnValue becomes "preference disabled" while the lambda returns false.
            bool parsedValue;
            bool successfullyParsed = bool.TryParse(registryValue, out parsedValue);
            returnValue = GetAnalyticString(parsedValue);

            return successfullyParsed;
        }, "no preference set").Modernize<string, UpdatesSettings>(updatesSettings,
           us => GetAnalyticString(us.StorylineAutomaticUpdates));

        // Runs last because GetAnalyticsValue needs enterpriseOverrides and analyticsValue already
        // assigned.
        TrackAnalytics("automatic-updates");
    }

    public event Action<object, bool>? SettingUpdated;

    public bool IsStorylineAutomaticUpdatesEnabled
    {
        get
        {
            // Checked on each read, ahead of the stored value. Setting the property still writes
            // through, so the stored choice applies again when the policy is off.
            if (enterpriseOverrides.AreAutomaticUpdatesDisabled)
            {
                return false;
            }

            return isStorylineAutomaticUpdatesEnabled.Value;
        }
        set => isStorylineAutomaticUpdatesEnabled.Value = value;
    }

    public string GetAnalyticsValue()
    {
        // Same precedence as the property getter, so analytics report the policy rather than the
        // stored label.
        if (enterpriseOverrides.AreAutomaticUpdatesDisabled)
        {
            return "disabled for all users by policy";
        }
        return analyticsValue.Value;
    }

    private string GetAnalyticString(bool isEnabled)
    {
        if (!isEnabled)
        {
            return "preference disabled";
        }

        return "preference enabled";
    }

    private void TrackAnalytics(string analyticsEvent)
    {
        analytics.Track(analyticsEvent, new Dictionary<string, object>
        {
            { "is-storyline-automatic-updates-enabled", GetAnalyticsValue() }
        });
    }
}
