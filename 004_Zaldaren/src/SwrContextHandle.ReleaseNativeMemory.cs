/*
 * Undoes the GC memory pressure recorded for this handle, zeroes it, and resets the pointer
 * through the AutoSwrContext view.
 */
#define CODE_ANALYSIS
using System;
using System.Diagnostics.CodeAnalysis;
using System.Security.Permissions;
using Zaldaren.Replay.Platform;

internal partial class SwrContextHandle : IDisposable {
    /// <summary>
    /// The suppression attribute stays on the method only because CODE_ANALYSIS is defined at the
    /// top of the file.
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Optimization false positive")]
    private unsafe void ReleaseNativeMemory() {
        long bytesAllocated = this.memoryPressure;

        if (0 < bytesAllocated) {
            System.GC.RemoveMemoryPressure(bytesAllocated);
        } else if (bytesAllocated < 0) {
            System.GC.AddMemoryPressure(-bytesAllocated);
        }

        this.memoryPressure = 0;

        ((AutoSwrContext)this).resetPtr(null);
    }
}
