/*
 * Returns this stream buffer owner's recorded GC memory pressure and resets the pointer through
 * the MetronomePointerBase view.
 */
#define CODE_ANALYSIS
using System;
using System.Diagnostics.CodeAnalysis;

internal partial class StreamBufferOwner : IDisposable {
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Optimization false positive")]
    private unsafe void ReleaseNativeMemory() {
        long bytesAllocated = this.memoryPressure;

        // Positive records are removed directly, and negative ones are negated first, since the GC
        // calls accept only positive sizes.
        if (0 < bytesAllocated) {
            System.GC.RemoveMemoryPressure(bytesAllocated);
        } else if (bytesAllocated < 0) {
            System.GC.AddMemoryPressure(-bytesAllocated);
        }

        this.memoryPressure = 0;

        ((MetronomePointerBase)this).resetPtr(null);
    }
}
