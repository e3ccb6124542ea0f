/*
 * Reports whether the current process runs as the LocalSystem account or is elevated;
 * ProcessLauncher uses either answer to choose the non-elevated start.
 */
using System.Security.Principal;
using Zaldaren.Runtime.InteropServices;

namespace ElbeLia.Bootstrapper.Application
{
    internal sealed class ProcessElevationDetector : IProcessElevationDetector
    {
        public bool IsSystem()
        {
            // The identity is disposed right after IsSystem is read.
            using var identity = WindowsIdentity.GetCurrent();
            return identity.IsSystem;
        }

        public bool IsCurrentProcessElevated() => advapi32.IsProcessElevated;
    }
}
