namespace Zaldaren.ThreeSixty.Common.Deployment.Internal
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Zaldaren.Collections.Generic;
	using Zaldaren.Configuration;
	using Zaldaren.Configuration.Subscriptions;
	using Zaldaren.Model;
	using Zaldaren.ThreeSixty.Model;
	using JetBrains.Annotations;

	/// <summary>
	/// Decides how long an auto-update waits after publish, using a random delay per release that
	/// is stored in settings.
	/// </summary>
	internal class DelayedRolloutService : IDelayedRolloutService
	{
		private readonly ILegacyAnalytics analytics;
		private readonly ISettings settings;
		private readonly ISubscriptionChannelInformation subscriptionChannelInformation;
		private readonly Random random = new Random();

		public DelayedRolloutService(ILegacyAnalytics analytics, ISettings settings, ISubscriptionChannelInformation subscriptionChannelInformation)
		{
			this.analytics = analytics;
			this.settings = settings;
			this.subscriptionChannelInformation = subscriptionChannelInformation;
		}

		public RolloutDelay CalculateRolloutDelay(IProduct product, string delayedRolloutKeyName)
		{
			// On beta and stable a hotfix keeps the release date of the first build of its
			// major.minor line.
			bool isHotfixableChannel = product.Channel == ProductChannel.Beta
			                        || product.Channel == ProductChannel.Stable;

			var productRelease = GetOriginalProductReleaseForLatestVersion(product, isHotfixableChannel);

			var releaseVersion = isHotfixableChannel
				? new Version(productRelease.Version.Major, productRelease.Version.Minor, 0, 0)
				: productRelease.Version;

			var timeSincePublish = DateTimeOffset.Now - productRelease.PublishedAt;

			// Rounded to whole minutes; a publish date in the future gives a negative value.
			var minutesSincePublish = (int)Math.Round(timeSincePublish.TotalMinutes);

			var staggeredRolloutDelayInMinutes = 0;

			// Cleanup old delays for releases we have already installed
			try
			{
				// Errors during cleanup are swallowed, so failed cleanup never blocks the
				// calculation.
				IEnumerable<string> oldDelayKeys = this.settings.ReadAllValues(delayedRolloutKeyName, PreferredRegistry.CurrentUser);

				foreach (var key in oldDelayKeys)
				{
					if (!Version.TryParse(key, out var oldVersion))
					{
						continue;
					}

					// Delays for older releases are removed; on other channels the delay for the
					// installed version is removed as well.
					if (oldVersion < releaseVersion)
					{
						this.settings.Delete($@"{delayedRolloutKeyName}\{key}");
					}
					else if (!isHotfixableChannel && oldVersion == product.InstalledVersion)
					{
						this.settings.Delete($@"{delayedRolloutKeyName}\{key}");
					}
				}

			}
			catch
			{
			}

			double maxDelayedRolloutInDays;
			double lambda;
			int bucketSizeInHours;

			switch (product.Channel)
			{
				case ProductChannel.Canary:
				case ProductChannel.Dev:
				{
					if (!Features.StaggerInternal360AutoUpgrade.IsAvailable())
					{
						return new RolloutDelay(minutesSincePublish, staggeredRolloutDelayInMinutes, isActive: false);
					}
					maxDelayedRolloutInDays = 0.5;
					lambda = -5;
					bucketSizeInHours = 1;
					break;
				}
				case ProductChannel.Beta:
				{
					maxDelayedRolloutInDays = 1;
					lambda = -1.5;
					bucketSizeInHours = 3;
					break;
				}
				case ProductChannel.Stable:
				{
					maxDelayedRolloutInDays = 7;
					lambda = 0.3;
					bucketSizeInHours = 4;
					break;
				}
				default:
				{
					return new RolloutDelay(minutesSincePublish, staggeredRolloutDelayInMinutes, isActive: false);
				}
			}

			// Once the window has passed, there is no delay.
			if (timeSincePublish.TotalDays > maxDelayedRolloutInDays)
			{
				return new RolloutDelay(minutesSincePublish, staggeredRolloutDelayInMinutes, isActive: false);
			}

			// Hotfixes within the installed major.minor, on the subscribed channel, apply without
			// any delay.
			if (isHotfixableChannel
			 && product.Channel == ProductChannelIds.GetProductChannel(this.subscriptionChannelInformation.RawChannelId)
			 && product.InstalledVersion != null
			 && product.LatestAvailableVersion.Major == product.InstalledVersion.Major
			 && product.LatestAvailableVersion.Minor == product.InstalledVersion.Minor)
			{
				return new RolloutDelay(minutesSincePublish, staggeredRolloutDelayInMinutes, isActive: false);
			}

			var productVersionKeyName = $@"{delayedRolloutKeyName}\{releaseVersion}";

			// We want to store the staggered rollout delay so it does not change
			// in the duration of the automatic update experiment, because we want consistency
			// in the experiment's results.
			if (!int.TryParse(this.settings.Read(productVersionKeyName, string.Empty, PreferredRegistry.CurrentUser).ToString(), out staggeredRolloutDelayInMinutes))
			{
				// The stored value is reused when present, so each release gets one delay, drawn
				// once per machine or user.
				int GetRandomRolloutDelayInMinutes()
				{
					// NextDouble is drawn from a single shared Random instance.
					var randomNumber = this.random.NextDouble(); // random number: 0 <= randomNumber < 1

					// Based on the quantile function from https://en.wikipedia.org/wiki/Exponential_distribution
					// in order to create an exponential distribution
					// A higher or lower lambda changes the distribution of rollout delay (higher/lower increases/decreases the chance of a high rollout delay)
					var randomDaysDouble = maxDelayedRolloutInDays + Math.Log(1 - randomNumber * (1 - Math.Pow(Math.E, -lambda * maxDelayedRolloutInDays))) / lambda;
					// The result is floored to the bucket size, for example 1.3 days on stable
					// with 4-hour buckets gives 31.2 hours, then 28 hours, then 1680 minutes.
					var randomHours = (int)Math.Floor(randomDaysDouble * 24 / bucketSizeInHours) * bucketSizeInHours;
					return randomHours * 60;
				}

				staggeredRolloutDelayInMinutes = GetRandomRolloutDelayInMinutes();

				// Written before it is tracked, so analytics reports the value that was stored.
				this.settings.Write(productVersionKeyName, staggeredRolloutDelayInMinutes);

				this.analytics
				   .Track("automatic-update-delay-details", new Dictionary<string, object>
				    {
				        { "old-channel", this.subscriptionChannelInformation.RawChannelId },
				        { "old-version-build", product.InstalledVersion?.Build },
				        { "old-version-major", product.InstalledVersion?.Major },
				        { "old-version-minor", product.InstalledVersion?.Minor },
				        { "new-channel", product.Channel.ToString() },
				        { "new-version-build", product.LatestAvailableVersion.Build },
				        { "new-version-major", product.LatestAvailableVersion.Major },
				        { "new-version-minor", product.LatestAvailableVersion.Minor },
				        { "minutes-since-publish", minutesSincePublish },
				        { "staggered-rollout-delay-min", staggeredRolloutDelayInMinutes },
				    });
			}

			return new RolloutDelay(minutesSincePublish, staggeredRolloutDelayInMinutes);
		}

		/// <summary>
		/// Finds the newest release; on hotfixable channels it returns the lowest build of that
		/// release's major.minor instead.
		/// </summary>
		[NotNull]
		private static IProductRelease GetOriginalProductReleaseForLatestVersion(IProduct product, bool isHotfixableChannel)
		{
			// We need to get the original release date of that version.
			// If we are in a hotfixable channel, that means we need to find the version 0 of that
			// version.
			var allVersions = product.AllVersions().ToList();

			// Get the version we need to compute the delayed rollout for
			var latestVersionReleaseRecord = allVersions.MaxBy(productRelease => productRelease.Version);

			if (!isHotfixableChannel)
			{
				return latestVersionReleaseRecord;
			}

			// Go through all the releases and retrieve the one with the same major and minor version and the lowest build number.
			var originalLatestVersionReleaseRecord = latestVersionReleaseRecord;

			foreach (var release in allVersions)
			{
				if (release.Version.Major != originalLatestVersionReleaseRecord.Version.Major || release.Version.Minor != originalLatestVersionReleaseRecord.Version.Minor || release.Version.Build >= originalLatestVersionReleaseRecord.Version.Build)
				{
					continue;
				}

				originalLatestVersionReleaseRecord = release;
			}

			var productRelease = originalLatestVersionReleaseRecord;
			return productRelease;
		}
	}
}
