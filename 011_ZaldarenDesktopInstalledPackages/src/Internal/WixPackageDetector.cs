using System;
using System.Diagnostics;
using System.Security;
using Microsoft.Win32;

namespace Zaldaren.Desktop.InstalledPackages.Internal;

/// <summary>
/// Finds bootstrapper bundles by matching the BundleTag value under the 32-bit HKLM Uninstall key
/// against an upgrade code.
/// </summary>
internal sealed class WixPackageDetector : IPackageDetector
{
    private const string WindowsUninstallSubKey = @"Software\Microsoft\Windows\CurrentVersion\Uninstall\";

    private const string BundleTagValueName = "BundleTag";

    private const string BundleCachePathValueName = "BundleCachePath";

    private const string SilentUninstallArguments = "/uninstall /quiet";

    private const string PassiveUninstallArguments = "/uninstall /passive";

    private readonly IRegistry registry;

    private readonly IFileSystem fileSystem;

    public WixPackageDetector(IRegistry registry, IFileSystem fileSystem)
    {
        this.registry = registry;
        this.fileSystem = fileSystem;
    }

    /// <summary>
    /// Searches the registry to determine if a wix bootstrapper package exists on the machine or not.
    /// </summary>
    /// <returns>True if an entry is found; false otherwise.</returns>
    public bool Detect(Guid packageUpgradeCode)
    {
        // A package counts as present only when the cached bundle file still exists on disk, not
        // just when a registry entry exists.
        return this.GetBundleCachePath(packageUpgradeCode) != null;
    }

    /// <summary>
    /// For wix bootstrapper style installers we look in the registry for this upgrade code, and then pull out the uninstall command from the registry path.
    /// </summary>
    public ProcessStartInfo GetUninstallProcessStartInfo(Guid packageUpgradeCode, InstallerDisplay installerDisplay)
    {
        // Step 1: Locate the cached bootstrapper package that was registered in the registry at package installation time
        var bundleCachePath = this.GetBundleCachePath(packageUpgradeCode);

        if (bundleCachePath == null)
        {
            // Detection and this lookup happen at different times, so the cached file can
            // disappear after CanUninstall and end up here.
            throw new PackageUninstallException($"Unable to locate cached bootstrapper file path in registry for package {packageUpgradeCode.ToString("B")}!");
        }

        // Step 2: Build up the start info to invoke the bootstrapper package
        return new ProcessStartInfo
        {
            FileName = bundleCachePath,
            Arguments = this.GetUninstallArguments(installerDisplay),
            UseShellExecute = false,
        };
    }

    private string GetUninstallArguments(InstallerDisplay installerDisplay)
    {
        switch (installerDisplay)
        {
            case InstallerDisplay.Passive:
                return WixPackageDetector.PassiveUninstallArguments;

            case InstallerDisplay.Silent:
                return WixPackageDetector.SilentUninstallArguments;

            default:
                // Any enum value other than Passive or Silent is rejected here before a process is
                // built.
                throw new ArgumentOutOfRangeException(nameof(installerDisplay), installerDisplay, null);
        }
    }

    /// <summary>
    /// Locates the cached bootstrapper package file path from the registry for a given upgrade code if installed.
    /// </summary>
    /// <returns>Bundle file path if found; otherwise null if not found.</returns>
    private string? GetBundleCachePath(Guid packageUpgradeCode)
    {
        // Only the 32-bit registry view is searched, so bundles registered only in the 64-bit view
        // are never found.
        using var registryKey = this.registry.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);

        using var uninstallRegistryKey = registryKey
            .OpenSubKey(WixPackageDetector.WindowsUninstallSubKey) !; // This earlier line will always succeed, so null forgiveness is okay.

        // Returns the first matching subkey; if more than one subkey has the same tag, the later
        // ones are ignored.
        foreach (var name in uninstallRegistryKey.GetSubKeyNames())
        {
            try
            {
                using var productRegistryKey = uninstallRegistryKey.OpenSubKey(name) !; // This line will always succeed, so null forgiveness is okay.

                // Step 1: Check if the expected upgrade code (CLSID) is present in the registry
                var bundleTag = productRegistryKey.GetValue<string?>(WixPackageDetector.BundleTagValueName, null);

                if (bundleTag == null)
                {
                    continue;
                }

                // This check runs after the null check, so a value of another kind is skipped
                // here; GetValue casts to string first and can throw before this is reached.
                if (productRegistryKey.GetValueKind(WixPackageDetector.BundleTagValueName) != RegistryValueKind.String)
                {
                    continue;
                }

                // A tag that is not a GUID is skipped instead of throwing, so unrelated entries do
                // not stop the search.
                var parsedUpgradeCode = Guid.TryParse(bundleTag, out var upgradeCode);

                if (!parsedUpgradeCode)
                {
                    continue;
                }

                if (!upgradeCode.Equals(packageUpgradeCode))
                {
                    continue;
                }

                // Step 2: Get the bundle cached path (used to load the bundle when uninstalling)

                var bundleLocalPath = productRegistryKey.GetValue<string?>(WixPackageDetector.BundleCachePathValueName, null);

                if (bundleLocalPath == null)
                {
                    continue;
                }

                if (productRegistryKey.GetValueKind(WixPackageDetector.BundleCachePathValueName) != RegistryValueKind.String)
                {
                    continue;
                }

                // A registry entry whose cached bundle has been deleted is treated as not
                // installed.
                if (!this.fileSystem.FileExists(bundleLocalPath))
                {
                    continue;
                }

                return bundleLocalPath;
            }
            catch (SecurityException)
            {
                // Ignore other registry keys we don't care about
            }
        }

        // If we reach this point, we didn't find the bundle
        return null;
    }
}
