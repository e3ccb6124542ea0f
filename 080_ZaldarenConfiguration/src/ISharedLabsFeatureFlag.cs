/*
 * A dynamic feature flag that also carries a Labs key string.
 */
namespace Zaldaren.Configuration
{
	public interface ISharedLabsFeatureFlag : IDynamicFeatureFlag
	{
		string LabsKey { get; }
	}
}
