namespace Zaldaren.Desktop.InstalledPackages;

/// <summary>
/// Maps to the bundle's /passive and /quiet switches.
/// </summary>
public enum InstallerDisplay
{
    /// <summary>
    /// Shows UI, with no input required (i.e., Fully unattended).
    /// </summary>
    Passive,

    /// <summary>
    /// No UI is displayed.
    /// </summary>
    Silent,
}
