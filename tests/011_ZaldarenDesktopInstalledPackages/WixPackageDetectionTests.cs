using System;
using System.IO;
using Microsoft.Win32;
using Xunit;
using Zaldaren.Desktop.InstalledPackages;
using Zaldaren.Desktop.InstalledPackages.Properties;

namespace Zaldaren.Tests.DesktopInstalledPackages
{
    /// <summary>
    /// Bundles are registered the way the WiX engine does it: an Uninstall subkey carrying the
    /// bundle's upgrade code (BundleTag) and the path of its cached bundle (BundleCachePath).
    /// </summary>
    public sealed class WixPackageDetectionTests : IDisposable
    {
        private const string UninstallKey = @"Software\Microsoft\Windows\CurrentVersion\Uninstall";

        private readonly string subKeyName = "ZaldarenTests" + Guid.NewGuid().ToString("N");
        private readonly string cachedBundle = Path.GetTempFileName();

        public void Dispose()
        {
            using (var uninstall = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(UninstallKey, true))
            {
                uninstall?.DeleteSubKeyTree(subKeyName, false);
            }

            File.Delete(cachedBundle);
        }

        private void RegisterBundle(string upgradeCode)
        {
            using var localMachine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            using var bundle = localMachine.CreateSubKey(UninstallKey + @"\" + subKeyName);
            bundle.SetValue("BundleTag", upgradeCode, RegistryValueKind.String);
            bundle.SetValue("BundleCachePath", cachedBundle, RegistryValueKind.String);
        }

        [Fact]
        public void BundleIsDetectedWhileItsCachedBundleExists()
        {
            var upgradeCode = Guid.Parse(StudioWixUpgradeCodes.Studio360BetaPackageUpgradeCode);
            RegisterBundle(StudioWixUpgradeCodes.Studio360BetaPackageUpgradeCode);
            IPackageDetector detector = Factory.CreateWixPackageDetector();

            Assert.True(detector.Detect(upgradeCode));
            Assert.Equal("/uninstall /quiet", detector.GetUninstallProcessStartInfo(upgradeCode, InstallerDisplay.Silent).Arguments);

            File.Delete(cachedBundle);
            Assert.False(detector.Detect(upgradeCode));
        }

        [Fact]
        public void AnotherStudioBundleConflictsButTheOneBeingInstalledDoesNot()
        {
            RegisterBundle(StudioWixUpgradeCodes.Studio360BetaPackageUpgradeCode);

            IConflictingPackageHandler stableInstall = Factory.CreateConflictingPackageHandler(Guid.Parse(StudioWixUpgradeCodes.Studio360StablePackageUpgradeCode));
            IConflictingPackageHandler betaReinstall = Factory.CreateConflictingPackageHandler(Guid.Parse(StudioWixUpgradeCodes.Studio360BetaPackageUpgradeCode));
            IConflictingPackageHandler otherProduct = Factory.CreateConflictingPackageHandler(Guid.Parse(StorylineWixUpgradeCodes.Storyline360StablePackageUpgradeCode));

            Assert.True(stableInstall.Detect());
            Assert.True(stableInstall.CanUninstall());
            Assert.False(betaReinstall.Detect());
            Assert.False(otherProduct.Detect());
        }
    }
}
