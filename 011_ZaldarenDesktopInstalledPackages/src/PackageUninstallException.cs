/*
 * Raised when an uninstall command for a package cannot be built.
 */
using System;

namespace Zaldaren.Desktop.InstalledPackages
{
    [Serializable]
    public sealed class PackageUninstallException : Exception
    {
        public PackageUninstallException(string message) : base(message)
        {
        }
    }
}
