/*
 * Reports whether the package being installed is in the Downgradable list, and on request
 * uninstalls that same package silently through the supplied uninstaller.
 */
using System;
using System.Linq;

namespace Zaldaren.Desktop.InstalledPackages.Internal
{
    internal sealed class DowngradePackageHandler : IDowngradePackageHandler
    {
        private readonly IPackageUninstaller packageUninstaller;
        private readonly Guid packageBeingInstalled;

        public DowngradePackageHandler(IPackageUninstaller packageUninstaller, Guid packageBeingInstalled)
        {
            this.packageUninstaller = packageUninstaller;
            this.packageBeingInstalled = packageBeingInstalled;
        }

        public bool IsDowngradeEligible()
        {
            // Matches the GUID by value against Downgradable alone; the uninstaller plays no part
            // in this check.
            return UpgradeCodes.Downgradable.Any(upgradeCode => upgradeCode == this.packageBeingInstalled);
        }

        public void UninstallForDowngrade()
        {
            this.packageUninstaller.Uninstall(this.packageBeingInstalled, InstallerDisplay.Silent);
        }
    }
}
