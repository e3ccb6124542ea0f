/*
 * Snoozing is disabled here: every query reports false, the snooze and resume calls do nothing,
 * and SettingUpdated drops its subscribers, so it never fires.
 */
using System;
using Zaldaren.ThreeSixty.Common.Deployment;

namespace ElbeLia.Deployment
{
	internal sealed class StorylineSnoozeProductUpdates : ISnoozeProductUpdates
	{
		public event EventHandler SettingUpdated
		{
			add { }
			remove { }
		}

		public bool AreUpdatesSnoozed => false;

		public bool IsExpiredSnoozePresent => false;

		public bool IsSnoozedUntilNextUpdate => false;

		public void Snooze(TimeSpan snoozeDuration) { }
		public void SnoozeUntilNextUpdate() { }
		public void Resume() { }
	}
}
