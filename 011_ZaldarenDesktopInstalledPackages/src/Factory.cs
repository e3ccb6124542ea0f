/*
 * Builds the library's public detectors and handlers from internal parts. A real handler is chosen
 * only when the GUID of the package being installed appears in the matching UpgradeCodes
 * collection; otherwise a null handler is returned. A studio package gets two conflict handlers,
 * one for InstallShield and one for WiX, each with its own detector, uninstaller and uninstall
 * conditions. Each of the two checks every upgrade code in its collection except the one being
 * installed. All uninstallers are built the same way by CreatePackageUninstaller, each with a new
 * ProcessFactory.
 */
using System;
using System.Linq;
using Zaldaren.Desktop.InstalledPackages.Internal;

namespace Zaldaren.Desktop.InstalledPackages
{
    public static class Factory
    {
        public static IPackageDetector CreateWixPackageDetector()
        {
            return new WixPackageDetector(new Registry(), new FileSystem());
        }

        public static IConflictingPackageHandler CreateConflictingPackageHandler(Guid packageToInstall)
        {
            // Only membership in StudioWix selects the studio handler, so a GUID found only in
            // StudioInstallShield gets the null handler.
            if (UpgradeCodes.StudioWix.Contains(packageToInstall))
                return CreateStudioConflictingPackageHandler(packageToInstall);

            return new NullConflictingPackageHandler();
        }

        public static IDowngradePackageHandler CreateDowngradePackageHandler(Guid packageToInstall)
        {
            if (UpgradeCodes.Downgradable.Contains(packageToInstall))
            {
                var uninstaller = CreatePackageUninstaller(CreateWixPackageDetector(), new DowngradableUninstallCondition());
                return new DowngradePackageHandler(uninstaller, packageToInstall);
            }

            return new NullDowngradePackageHandler();
        }

        private static IConflictingPackageHandler CreateStudioConflictingPackageHandler(Guid packageToInstall)
        {
            // One Registry and one FileSystem instance are shared by both detectors below.
            var registry = new Registry();
            var fileSystem = new FileSystem();

            var installShieldPackageDetector = new InstallShieldPackageDetector(registry, fileSystem);
            var wixPackageDetector = new WixPackageDetector(registry, fileSystem);

            var installShieldPackageUninstaller = CreatePackageUninstaller(installShieldPackageDetector, new StudioInstallShieldUninstallConditions());
            var wixPackageUninstaller = CreatePackageUninstaller(wixPackageDetector, new StudioWixUninstallConditions());

            // The package being installed is removed from its own list, so it is never treated as
            // conflicting with itself.
            var installShieldHandler = new ConflictingPackageHandler(installShieldPackageDetector, installShieldPackageUninstaller, EnumerableExtensions.Except(UpgradeCodes.StudioInstallShield, packageToInstall));
            var wixHandler = new ConflictingPackageHandler(wixPackageDetector, wixPackageUninstaller, EnumerableExtensions.Except(UpgradeCodes.StudioWix, packageToInstall));

            return new StudioConflictingPackageHandler(installShieldHandler, wixHandler);
        }

        private static PackageUninstaller CreatePackageUninstaller(IPackageDetector packageDetector, IUninstallConditions uninstallConditions)
        {
            return new PackageUninstaller(packageDetector, uninstallConditions, new ProcessFactory());
        }
    }
}
