/*
 * Declares update snoozing for a duration or until the next update, with Resume, state queries and
 * a SettingUpdated event.
 */
using System;

namespace Zaldaren.ThreeSixty.Common.Deployment
{
    public interface ISnoozeProductUpdates
    {
        event EventHandler SettingUpdated;

        bool AreUpdatesSnoozed { get; }
        bool IsExpiredSnoozePresent { get; }
        bool IsSnoozedUntilNextUpdate { get; }

        void Snooze(TimeSpan snoozeDuration);
        void SnoozeUntilNextUpdate();
        void Resume();
    }
}
