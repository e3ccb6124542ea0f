using System;
using System.Collections.Generic;

namespace Zaldaren.Configuration
{
	public interface IFeatureFlagService
	{
		#region Flag

		/// <summary>
		/// Returns what value of the feature flag gives it its current value.
		/// For example, if a flag was defaulted off and turned explicitly on in the feature flags registry, this would return FeatureFlagSource.FeatureFlagsRegistry
		/// </summary>
		/// <param name="featureFlag"></param>
		/// <returns></returns>
		FeatureFlagSource GetSource(IFeatureFlag<IMutability> featureFlag);

		/// <summary>
		/// Returns the default value for the flag (before considering remote or local overrides).
		/// </summary>
		bool GetDefaultValue(IFeatureFlag<IMutability> featureFlag);

		/// <summary>
		/// Consider most scenarios to be a snapshot the state in time during startup.
		/// </summary>
		bool IsEnabled(IFeatureFlag<IMutability> featureFlag);

		/// <summary>
		/// Checks whether this flag's current state allows it to be driven remotely.
		/// I've found that some flags shouldn't be tainted by a remote check.
		/// i.e., we want to maintain the local environment vs. the remote environment's disparity
		/// </summary>
		/// <returns></returns>
		bool IsLaunchDarklyEnabled(IFeatureFlag<IMutability> featureFlag);

		/// <summary>
		/// Checks whether this flag's current state forbids it to be driven remotely.
		/// I've found that some flags shouldn't be tainted by a remote check.
		/// i.e., we want to maintain the local environment vs. the remote environment's disparity
		/// </summary>
		/// <returns></returns>
		bool IsLaunchDarklyDisabled(IFeatureFlag<IMutability> featureFlag);

		/// <summary>
		/// Mutates the registry entries for the flags.
		/// </summary>
		void SetEnabled(IEnumerable<(IFeatureFlag<IMutability> featureFlag, bool enabled)> featureFlagEnablements, bool isInEarlyAccess = false);

		/// <summary>
		/// Mutates the registry entry for the flag. If the enabled flag is null, the value is removed.
		/// </summary>
		void SetEnabled(IFeatureFlag<IMutability> featureFlag, bool? enabled, bool isInEarlyAccess = false);

		/// <summary>
		/// Raised when the flags change
		/// </summary>
		event EventHandler FlagsChanged;

		#endregion Flag
	}
}
