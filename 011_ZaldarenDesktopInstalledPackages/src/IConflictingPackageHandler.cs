namespace Zaldaren.Desktop.InstalledPackages;

public interface IConflictingPackageHandler
{
    /// <summary>
    /// Reports whether any conflicting package is present.
    /// </summary>
    bool Detect();

    /// <summary>
    /// Whether the conflicting package can be uninstalled programmatically.
    /// </summary>
    bool CanUninstall();

    /// <summary>
    /// Performs the uninstallation programmatically.
    /// </summary>
    /// <param name="installerDisplay">Hide the UI or show it passively.</param>
    void Uninstall(InstallerDisplay installerDisplay);
}
