/*
 * Undoes this handle's recorded GC memory pressure, zeroes the record, then resets the pointer
 * through the AutoTargetAVFormatContext view of the same object.
 */
#define CODE_ANALYSIS
using System;
using System.Security.Permissions;
using System.Diagnostics.CodeAnalysis;
using Zaldaren.Replay.Platform;

internal partial class AVFormatContextHandle : IDisposable {
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Optimization false positive")]
    private unsafe void ReleaseNativeMemory() {
        long bytesAllocated = this.memoryPressure;

        // Both GC pressure calls reject a size of zero or less, so a recorded -512 is undone by
        // adding 512.
        if (0 < bytesAllocated) {
            System.GC.RemoveMemoryPressure(bytesAllocated);
        } else if (bytesAllocated < 0) {
            System.GC.AddMemoryPressure(-bytesAllocated);
        }

        this.memoryPressure = 0;

        ((AutoTargetAVFormatContext)this).resetPtr(null);
    }
}
