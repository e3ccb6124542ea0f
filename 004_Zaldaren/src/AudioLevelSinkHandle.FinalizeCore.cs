/*
 * Reverses this object's GC memory pressure and resets the pointer by way of the
 * AudioRendererHandle view.
 */
#define CODE_ANALYSIS
using System;
using System.Diagnostics.CodeAnalysis;

internal partial class AudioLevelSinkHandle : IDisposable {
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Optimization false positive")]
    private unsafe void FinalizeCore() {
        long bytesAllocated = this.memoryPressure;

        // Example: a recorded 8192 removes 8192 bytes, while zero takes neither branch, since the
        // GC pressure calls require a positive size.
        if (0 < bytesAllocated) {
            System.GC.RemoveMemoryPressure(bytesAllocated);
        } else if (bytesAllocated < 0) {
            System.GC.AddMemoryPressure(-bytesAllocated);
        }

        this.memoryPressure = 0;

        ((AudioRendererHandle)this).resetPtr(null);
    }
}
