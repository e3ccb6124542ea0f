namespace Zaldaren.Configuration.Internal;

internal interface IEarlyAccessFeatureFlagRegistry : ILocalFeatureFlagRegistry
{
	/// <summary>
	/// Clean up the old version of a feature flags registry since we aren't persisting these forever.
	/// </summary>
	void Cleanup();
}
