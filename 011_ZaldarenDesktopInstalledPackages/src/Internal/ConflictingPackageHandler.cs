/*
 * Finds which codes in a fixed list of upgrade codes one detector reports as installed. It then
 * checks whether one uninstaller can remove them, or removes them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Desktop.InstalledPackages.Internal
{
    internal sealed class ConflictingPackageHandler : IConflictingPackageHandler
    {
        private readonly IPackageDetector packageDetector;
        private readonly IPackageUninstaller packageUninstaller;
        private readonly IEnumerable<Guid> conflictingPackageUpgradeCodes;

        public ConflictingPackageHandler(IPackageDetector packageDetector, IPackageUninstaller packageUninstaller, IEnumerable<Guid> conflictingPackageUpgradeCodes)
        {
            this.packageDetector = packageDetector;
            this.packageUninstaller = packageUninstaller;
            this.conflictingPackageUpgradeCodes = conflictingPackageUpgradeCodes;
        }

        public bool Detect()
        {
            return this.GetInstalledPackages().Any();
        }

        public bool CanUninstall()
        {
            // All returns true on an empty sequence, so with nothing installed this returns true.
            return this.GetInstalledPackages().All(upgradeCode => this.packageUninstaller.CanUninstall(upgradeCode));
        }

        public void Uninstall(InstallerDisplay installerDisplay)
        {
            foreach (var upgradeCode in this.GetInstalledPackages())
                this.packageUninstaller.Uninstall(upgradeCode, installerDisplay);
        }

        private IEnumerable<Guid> GetInstalledPackages()
        {
            // The query is lazy, so each call to Detect, CanUninstall or Uninstall asks the
            // detector again, and Uninstall detects each code just before removing it.
            return this.conflictingPackageUpgradeCodes.Where(upgradeCode => this.packageDetector.Detect(upgradeCode));
        }
    }
}
