/*
 * Snoozes product updates for a duration or until the next update, and resumes them. Setting
 * changes are signalled through an event.
 */
using System;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal interface ISnoozeProductUpdates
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
