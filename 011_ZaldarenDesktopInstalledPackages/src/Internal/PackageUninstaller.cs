using System;

namespace Zaldaren.Desktop.InstalledPackages.Internal;

/// <summary>
/// Uninstalls a package by its upgrade code: the detector supplies the cached uninstaller and the
/// conditions decide whether the package is allowed and which nonzero exit codes still count as
/// success.
/// </summary>
internal sealed class PackageUninstaller : IPackageUninstaller
{
    private readonly IPackageDetector packageDetector;

    private readonly IUninstallConditions uninstallConditions;

    private readonly IProcessFactory processFactory;

    public PackageUninstaller(IPackageDetector packageDetector, IUninstallConditions uninstallConditions, IProcessFactory processFactory)
    {
        this.packageDetector = packageDetector;
        this.uninstallConditions = uninstallConditions;
        this.processFactory = processFactory;
    }

    /// <summary>
    /// Throws when the package is not detected, so false means only that the package is present but
    /// not allowed by the conditions.
    /// </summary>
    public bool CanUninstall(Guid packageUpgradeCode)
    {
        bool foundPackage = this.packageDetector.Detect(packageUpgradeCode);

        if (!foundPackage)
        {
            throw new PackageUninstallException($"Cannot uninstall package {packageUpgradeCode.ToString("B")}; it was not detected");
        }

        return this.uninstallConditions.CanUninstall(packageUpgradeCode);
    }

    public void Uninstall(Guid packageUpgradeCode, InstallerDisplay installerDisplay)
    {
        // CanUninstall runs detection first, so a missing package fails here with the "not
        // detected" message before this check is reached.
        if (!this.CanUninstall(packageUpgradeCode))
        {
            throw new PackageUninstallException($"Cannot uninstall package {packageUpgradeCode.ToString("B")}; it is not supported");
        }

        // Get start info for the uninstaller that was cached in the package registry key
        var uninstallerProcessStartInfo = this.packageDetector.GetUninstallProcessStartInfo(packageUpgradeCode, installerDisplay);

        // Start the process and wait for it to exit
        using var process = this.processFactory.Create(uninstallerProcessStartInfo);
        // A false return from Start is turned into an exception naming the uninstaller file, so
        // callers never wait on a process that did not launch.
        var started = process.Start();

        if (!started)
        {
            throw new PackageUninstallException($"Failed to uninstall package {packageUpgradeCode.ToString("B")}; unable to launch uninstaller {uninstallerProcessStartInfo.FileName}");
        }

        // Wait for the uninstaller to exit
        process.WaitForExit();

        // Exit code 0 always passes; any other code passes only when the conditions accept it,
        // such as 3010 for the legacy package.
        if (process.ExitCode != 0)
        {
            // If the exit code indicates success but that a reboot is required, we will ignore it.
            // Otherwise there was a failure.
            if (!this.uninstallConditions.CanIgnoreExitCode(process.ExitCode))
            {
                throw new PackageUninstallException($"Failed to uninstall package {packageUpgradeCode.ToString("B")}; exited with code {process.ExitCode}");
            }
        }
    }
}
