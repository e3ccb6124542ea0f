/*
 * Settles the GC memory pressure recorded for this block and resets the pointer through the
 * NativeArrayBuffer view.
 */
#define CODE_ANALYSIS
using System;
using System.Diagnostics.CodeAnalysis;
using Zaldaren.Replay.Platform;

internal partial class NativeBlockBase : IDisposable {
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Optimization false positive")]
    private unsafe void ReleaseNativeMemory() {
        long bytesAllocated = this.memoryPressure;

        // The sign of the record selects the call, because both GC methods reject zero and
        // negative sizes.
        if (0 < bytesAllocated) {
            System.GC.RemoveMemoryPressure(bytesAllocated);
        } else if (bytesAllocated < 0) {
            System.GC.AddMemoryPressure(-bytesAllocated);
        }

        this.memoryPressure = 0;

        ((NativeArrayBuffer)this).resetPtr(null);
    }
}
