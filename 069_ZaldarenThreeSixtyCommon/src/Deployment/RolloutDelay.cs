/*
 * Holds the outcome of a staggered rollout check: minutes since publish, the assigned delay, and
 * whether the delay still applies. The two-argument constructor treats it as active only while the
 * delay exceeds the elapsed minutes, for example 240 against 90 gives true, 240 against 300 gives
 * false.
 */
namespace Zaldaren.ThreeSixty.Common.Deployment
{
	using System;

	public class RolloutDelay
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RolloutDelay"/> class.
		/// </summary>
		public RolloutDelay(int minutesSincePublish, int staggeredRolloutDelayInMinutes)
			: this(minutesSincePublish, staggeredRolloutDelayInMinutes, isActive: staggeredRolloutDelayInMinutes > minutesSincePublish)
		{
		}

		public RolloutDelay(int minutesSincePublish, int staggeredRolloutDelayInMinutes, Boolean isActive)
		{
			this.IsActive = isActive;
			this.MinutesSincePublish = minutesSincePublish;
			this.StaggeredRolloutDelayInMinutes = staggeredRolloutDelayInMinutes;
		}

		public Boolean IsActive { get; }

		public int StaggeredRolloutDelayInMinutes { get; }

		public Int32 MinutesSincePublish { get; }
	}
}
