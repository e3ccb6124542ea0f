/*
 * Allows uninstalling only the upgrade codes listed in UpgradeCodes.StudioWix.
 */
namespace Zaldaren.Desktop.InstalledPackages.Internal;

internal sealed class StudioWixUninstallConditions : WixUninstallConditions
{
    public StudioWixUninstallConditions()
        : base(UpgradeCodes.StudioWix)
    {
    }
}
