/*
 * Contract for checking downgrade eligibility and uninstalling a package for a downgrade.
 */
namespace Zaldaren.Desktop.InstalledPackages;

public interface IDowngradePackageHandler
{
    bool IsDowngradeEligible();

    void UninstallForDowngrade();
}
