/*
 * Answers two privilege questions. Whether the process runs as the SYSTEM account is checked
 * through the current Windows identity, which is disposed afterwards; whether it is elevated comes
 * from advapi32.IsProcessElevated.
 */
using System.Security.Principal;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Bootstrapper.Application
{
    #region Usings

    #endregion

    internal sealed class ProcessElevationDetector : IProcessElevationDetector
    {
        #region Methods

        public bool IsSystem()
        {
            using (var windowsIdentity = WindowsIdentity.GetCurrent())
            {
                return windowsIdentity.IsSystem;
            }
        }

        public bool IsCurrentProcessElevated()
        {
            return advapi32.IsProcessElevated;
        }
        #endregion
    }
}
