namespace Zaldaren.Configuration
{
	public interface IFeatureFlag
	{
		string FlagName { get; }

		string FlagDescription { get; }

		bool OffByDefault { get; }

		bool CanEnableRemotely { get; }

		/// <summary>
		///     If this is true, don't throw assertions hidden behind this feature flag.
		/// </summary>
		bool AllowBuildInconsistency { get; }

		/// <summary>
		///     If this flag is going to always be on for subscription builds, set this flag to true so that assertions can be triggered instead of always being ignored.
		///     This is a temporary solution until the flag is remove and code is cleaned up.
		/// </summary>
		bool ForceOnIfNotNetFramework { get; }

		/// <summary>
		///     Indicates that this flag requires the application to be restarted for changes to take effect.
		/// </summary>
		bool RequiresApplicationRestart { get; }
	}

	/// <summary>
	/// A feature flag typed with its mutability (Static or Dynamic). It is also a prerequisite: met
	/// when the flag is enabled.
	/// </summary>
	public interface IFeatureFlag<out TMut> : IFeatureFlag, IFeaturePrerequisite<TMut>
		where TMut : IMutability
	{
	}
}
