/*
 * Read-only switches for disabling updates, automatic updates and the minimum-version check.
 */
namespace Zaldaren.Configuration
{
	public interface IEnterpriseOverrides
	{
		bool AreUpdatesDisabled { get; }

		bool IsMinimumVersionDisabled { get; }

		bool AreAutomaticUpdatesDisabled { get; }
	}
}
