using System;
using Zaldaren.Desktop.InstalledPackages.Properties;

namespace Zaldaren.Desktop.InstalledPackages.Internal;

/// <summary>
/// Allows only the single legacy package read from resources, and also treats exit code 3010 as
/// success.
/// </summary>
internal sealed class StudioInstallShieldUninstallConditions : IUninstallConditions
{
    private const int ERROR_SUCCESS_REBOOT_REQUIRED = 3010;

    // This is a legacy package that is uninstalled through its cached msi.
    // The optional reboot exit code (3010) is treated as successful.
    private readonly Guid studio13PackageUpgradeCode;

    public StudioInstallShieldUninstallConditions()
    {
        // Parsed in the constructor, so a malformed resource value throws when this object is
        // created.
        this.studio13PackageUpgradeCode = Guid.Parse(StudioInstallShieldUpgradeCodes.Studio13);
    }

    public bool CanUninstall(Guid packageUpgradeCode)
    {
        return packageUpgradeCode.Equals(this.studio13PackageUpgradeCode);
    }

    public bool CanIgnoreExitCode(int exitCode)
    {
        return exitCode == ERROR_SUCCESS_REBOOT_REQUIRED;
    }
}
