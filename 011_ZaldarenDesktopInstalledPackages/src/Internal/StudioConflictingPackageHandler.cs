/*
 * Treats the InstallShield and WiX editions of Studio as one conflicting package by combining two
 * handlers. Detect returns true if either one is found; it checks InstallShield first and skips
 * WiX when InstallShield already matched. CanUninstall returns true only when both handlers agree.
 * Uninstall runs InstallShield and then WiX, so an exception from the first one stops the second.
 */
namespace Zaldaren.Desktop.InstalledPackages.Internal;

internal sealed class StudioConflictingPackageHandler : IConflictingPackageHandler
{
    private readonly IConflictingPackageHandler installShieldConflictingPackageHandler;

    private readonly IConflictingPackageHandler wixConflictingPackageHandler;

    public StudioConflictingPackageHandler(IConflictingPackageHandler installShieldConflictingPackageHandler, IConflictingPackageHandler wixConflictingPackageHandler)
    {
        this.installShieldConflictingPackageHandler = installShieldConflictingPackageHandler;
        this.wixConflictingPackageHandler = wixConflictingPackageHandler;
    }

    public bool Detect()
    {
        return this.installShieldConflictingPackageHandler.Detect()
               || this.wixConflictingPackageHandler.Detect();
    }

    public bool CanUninstall()
    {
        return this.installShieldConflictingPackageHandler.CanUninstall()
               && this.wixConflictingPackageHandler.CanUninstall();
    }

    public void Uninstall(InstallerDisplay installerDisplay)
    {
        this.installShieldConflictingPackageHandler.Uninstall(installerDisplay);
        this.wixConflictingPackageHandler.Uninstall(installerDisplay);
    }
}
