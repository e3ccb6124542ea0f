using System;

namespace Zaldaren.Desktop.InstalledPackages.Internal;

internal interface IUninstallConditions
{
    /// <summary>
    /// Whether an uninstall can be performed.
    /// </summary>
    bool CanUninstall(Guid packageUpgradeCode);

    /// <summary>
    /// Some uninstallers return non-zero exit codes even during valid cases like when a reboot needs to occur.
    /// </summary>
    bool CanIgnoreExitCode(int exitCode);
}
