/*
 * Used when no conflicts apply: nothing is ever detected or uninstallable, and Uninstall throws
 * InvalidOperationException instead of doing nothing.
 */
using System;

namespace Zaldaren.Desktop.InstalledPackages.Internal
{
    internal sealed class NullConflictingPackageHandler : IConflictingPackageHandler
    {
        public bool Detect()
        {
            return false;
        }

        public bool CanUninstall()
        {
            return false;
        }

        public void Uninstall(InstallerDisplay installerDisplay)
        {
            throw new InvalidOperationException("Uninstall is not supported");
        }
    }
}
