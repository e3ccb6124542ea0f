/*
 * Base for WiX allow-list rules: a package may be uninstalled only if its upgrade code was in the
 * list passed to the constructor, and no nonzero exit code is ever ignored.
 */
using System;
using System.Collections.Generic;

namespace Zaldaren.Desktop.InstalledPackages.Internal;

internal abstract class WixUninstallConditions : IUninstallConditions
{
    protected ISet<Guid> AllowedUpgradeCodes { get; }

    protected WixUninstallConditions(IEnumerable<Guid> allowedUpgradeCodes)
    {
        // Copying into a HashSet enumerates the lazy sequence exactly once and collapses any
        // duplicates.
        this.AllowedUpgradeCodes = new HashSet<Guid>(allowedUpgradeCodes);
    }

    public bool CanUninstall(Guid packageUpgradeCode)
    {
        return this.AllowedUpgradeCodes.Contains(packageUpgradeCode);
    }

    public bool CanIgnoreExitCode(int exitCode)
    {
        // Currently we don't have exit codes to ignore for wix installers
        return false;
    }
}
