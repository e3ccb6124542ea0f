/*
 * Checks whether a package found by its upgrade code may be uninstalled, then uninstalls it.
 */
using System;

namespace Zaldaren.Desktop.InstalledPackages.Internal;

internal interface IPackageUninstaller
{
    bool CanUninstall(Guid packageUpgradeCode);

    void Uninstall(Guid packageUpgradeCode, InstallerDisplay installerDisplay);
}
