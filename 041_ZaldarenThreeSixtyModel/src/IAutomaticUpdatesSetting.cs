/*
 * An automatic-updates toggle with a change event and a string value for analytics.
 */
using System;

namespace Zaldaren.ThreeSixty.Model
{
    public interface IAutomaticUpdatesSetting
    {
        event Action<object, bool> SettingUpdated;

        bool IsAutomaticUpdatesEnabled { get; set; }

        string GetAnalyticsValue();
    }
}
