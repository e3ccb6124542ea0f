/*
 * Balances the GC memory pressure recorded by this handle, clears that record, and resets the
 * pointer through the AutoAVFrame view.
 */
#define CODE_ANALYSIS
using System;
using System.Diagnostics.CodeAnalysis;
using System.Security.Permissions;
using Zaldaren.Replay.Platform;

internal partial class AVFrameHandle : IDisposable {
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Optimization false positive")]
    private unsafe void ReleaseNativeMemory() {
        long bytesAllocated = this.memoryPressure;

        if (0 < bytesAllocated) {
            System.GC.RemoveMemoryPressure(bytesAllocated);
        } else if (bytesAllocated < 0) {
            System.GC.AddMemoryPressure(-bytesAllocated);
        }

        // The field is zeroed before the reset, so a second call finds 0 and makes no further GC
        // call.
        this.memoryPressure = 0;

        ((AutoAVFrame)this).resetPtr(null);
    }
}
