/*
 * Holds the build-configuration major version number for subscription builds.
 */
namespace Zaldaren.Configuration
{
	public static class BuildConfigurationConstants
	{
		public const int SubscriptionBuildConfigurationMajorVersion = 360;
	}
}
