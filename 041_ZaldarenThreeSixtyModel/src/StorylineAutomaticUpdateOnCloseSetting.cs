/*
 * Exposes the Storyline automatic-update-on-close preference as a bool that enterprise policy can
 * force off, and as a text label for analytics. The constructor builds two wrapped setting
 * properties over the same registry key, one parsing a bool and one mapping it to a label, and
 * routes both through Modernize to the UpdatesSettings options. It then reports the label once
 * through analytics.
 */
using System;
using System.Collections.Generic;

using Zaldaren.Configuration;
using Zaldaren.Model;
using Zaldaren.UserSettings;
using Zaldaren.UserSettings.PropertyWrappers;

using Microsoft.Extensions.Options;

namespace Zaldaren.ThreeSixty.Model;

public sealed class StorylineAutomaticUpdateOnCloseSetting : IStorylineAutomaticUpdateOnCloseSetting
{
    private const string IsStorylineAutomaticUpdateOnCloseEnabledKey = "IsStorylineAutomaticUpdateOnCloseEnabled";

    private readonly IEnterpriseOverrides enterpriseOverrides;
    private readonly ILegacyAnalytics analytics;

    private readonly ISettingProperty<bool> isStorylineAutomaticUpdateOnCloseEnabled;
    private readonly ISettingProperty<string> analyticsValue;

    public StorylineAutomaticUpdateOnCloseSetting(ISettings settings,
                                                  IEnterpriseOverrides enterpriseOverrides,
                                                  ILegacyAnalytics analytics,
                                                  IOptionsMonitor<UpdatesSettings>? updatesSettings = null,
                                                  ISettingsUpdater? settingsUpdater = null)
    {
        this.enterpriseOverrides = enterpriseOverrides;
        this.analytics = analytics;

        // Writes go through the with-expression, which copies the current UpdatesSettings with
        // only StorylineAutomaticUpdateOnClose changed. The AfterSetting callback raises
        // SettingUpdated with the new value.
        isStorylineAutomaticUpdateOnCloseEnabled = settings.FromRegistry<bool, ISettings>(IsStorylineAutomaticUpdateOnCloseEnabledKey, bool.TryParse).Modernize(updatesSettings,
            us => us.StorylineAutomaticUpdateOnClose,
            settingsUpdater,
            (current, value) => current with
            {
                StorylineAutomaticUpdateOnClose = value
            }).AfterSetting(value => SettingUpdated?.Invoke(this, value)).SkipSettingEqualValue();

        analyticsValue = settings.FromRegistry<string, ISettings>(IsStorylineAutomaticUpdateOnCloseEnabledKey, (string registryValue, out string returnValue) =>
        {
            // If the registry text is not a bool, TryParse leaves parsedValue false, so
            // returnValue is "preference disabled" but the lambda returns false; "no preference
            // set" is the value passed alongside it.
            bool parsedValue;
            bool successfullyParsed = bool.TryParse(registryValue, out parsedValue);
            returnValue = GetAnalyticString(parsedValue);

            return successfullyParsed;
        }, "no preference set").Modernize<string, UpdatesSettings>(updatesSettings,
           us => GetAnalyticString(us.StorylineAutomaticUpdateOnClose));

        // Must stay after both field assignments, because GetAnalyticsValue reads
        // enterpriseOverrides and analyticsValue, which are null before them.
        TrackAnalytics("automatic-updates");
    }

    public event Action<object, bool>? SettingUpdated;

    public bool IsStorylineAutomaticUpdateOnCloseEnabled
    {
        get
        {
            // Policy wins on every read. The setter still stores the value, so a saved preference
            // shows again once the policy is lifted.
            if (enterpriseOverrides.AreAutomaticUpdatesDisabled)
            {
                return false;
            }

            return isStorylineAutomaticUpdateOnCloseEnabled.Value;
        }
        set => isStorylineAutomaticUpdateOnCloseEnabled.Value = value;
    }

    public string GetAnalyticsValue()
    {
        if (enterpriseOverrides.AreAutomaticUpdatesDisabled)
        {
            return "disabled for all users by policy";
        }
        return analyticsValue.Value;
    }

    private static string GetAnalyticString(bool isEnabled)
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
            { "is-storyline-automatic-update-on-close-enabled", GetAnalyticsValue() }
        });
    }
}
