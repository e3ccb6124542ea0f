/*
 * Balances this handle's recorded GC memory pressure and resets the pointer through the
 * AutoSwsContext view.
 */
#define CODE_ANALYSIS
using System;
using System.Diagnostics.CodeAnalysis;
using System.Security.Permissions;
using Zaldaren.Replay.Platform;

internal partial class SwsContextHandle : IDisposable {
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Optimization false positive")]
    private unsafe void ReleaseNativeMemory() {
        long bytesAllocated = this.memoryPressure;

        // Example: a memoryPressure of 65536 calls RemoveMemoryPressure(65536), a value of -65536
        // calls AddMemoryPressure(65536), and 0 calls neither, after which the field is set to 0.
        if (0 < bytesAllocated) {
            System.GC.RemoveMemoryPressure(bytesAllocated);
        } else if (bytesAllocated < 0) {
            System.GC.AddMemoryPressure(-bytesAllocated);
        }

        this.memoryPressure = 0;

        ((AutoSwsContext)this).resetPtr(null);
    }
}
