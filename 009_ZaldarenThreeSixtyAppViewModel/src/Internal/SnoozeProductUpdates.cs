/*
 * Stores the choice to snooze product-update notifications in one setting. It holds either the
 * marker UntilNextUpdate or a round-trip ("o") timestamp for when the snooze ends. The read
 * properties derive the state from that value on every access. Snooze, SnoozeUntilNextUpdate and
 * Resume each track an analytics event, rewrite or delete the setting, then raise SettingUpdated
 * so listeners read it again.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Configuration;
using Zaldaren.Doubles;
using Zaldaren.Model;
using SnoozeProductUpdatesService = Zaldaren.ThreeSixty.Common.Deployment.ISnoozeProductUpdates;
namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal sealed class SnoozeProductUpdates : SnoozeProductUpdatesService
    {
        private const string SettingsKey = "SnoozeProductUpdates";
        private const string SnoozeUntilNextUpdateValue = "UntilNextUpdate";

        private readonly Zaldaren.Configuration.ISettings settings;
        private readonly ILegacyAnalytics analytics;
        private readonly IDateTimeOffset dateTimeOffset;

        public event EventHandler SettingUpdated;

        public SnoozeProductUpdates(
            Zaldaren.Configuration.ISettings settings,
            ILegacyAnalytics analytics,
            IDateTimeOffset dateTimeOffset)
        {
            this.settings = settings;
            this.analytics = analytics;
            this.dateTimeOffset = dateTimeOffset;
        }
        
        public bool AreUpdatesSnoozed
        {
            get
            {
                if (IsSnoozedUntilNextUpdate)
                    return true;
                
                // A missing or unparsable value falls back to MinValue, which is never later than
                // now, so it counts as not snoozed. Example: snoozing one day at 10:00 UTC stores
                // the next day's 10:00 UTC and stays true until then.
                var snoozedUntil = DateTimeOffset.TryParse(CurrentValue, out var dateTime)
                    ? dateTime
                    : DateTimeOffset.MinValue;

                return dateTimeOffset.UtcNow < snoozedUntil;
            }
        }
        
        /// <summary>
        /// True when something is stored but no longer applies, such as a past timestamp or text
        /// that does not parse; the marker never counts, since it keeps AreUpdatesSnoozed true.
        /// </summary>
        public bool IsExpiredSnoozePresent => !AreUpdatesSnoozed && !string.IsNullOrWhiteSpace(CurrentValue);

        public bool IsSnoozedUntilNextUpdate => CurrentValue == SnoozeUntilNextUpdateValue;

        /// <summary>
        /// A missing or non-string setting reads as null, which matches neither the marker nor a
        /// timestamp.
        /// </summary>
        private string CurrentValue => settings.Read(SettingsKey) as string;

        public void Snooze(TimeSpan snoozeDuration)
        {
            analytics.Track("product-update-notifications-snoozed", CreateAnalyticsProperties(snoozeDuration));
            // The end time is computed in UTC from the injected clock and written in round-trip
            // form, so the parse in AreUpdatesSnoozed recovers the exact instant.
            settings.Write(SettingsKey, dateTimeOffset.UtcNow.Add(snoozeDuration).ToString("o"));
            
            NotifyUpdated();
        }

        public void SnoozeUntilNextUpdate()
        {
            analytics.Track("product-update-notifications-snoozed", CreateAnalyticsProperties());
            settings.Write(SettingsKey, SnoozeUntilNextUpdateValue);
            
            NotifyUpdated();
        }

        public void Resume()
        {
            analytics.Track("product-update-notifications-resumed");
            settings.Delete(SettingsKey);
            
            NotifyUpdated();
        }

        private void NotifyUpdated() => SettingUpdated?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// The snooze-duration value is the TimeSpan text, for example 1.00:00:00 for one day, or
        /// the marker when no duration is given.
        /// </summary>
        private static Dictionary<string, object> CreateAnalyticsProperties(TimeSpan? snoozeDuration = null)
        {
            return new Dictionary<string, object>()
            {
                {"snooze-duration", snoozeDuration?.ToString() ?? SnoozeUntilNextUpdateValue}
            };
        }
    }
}
