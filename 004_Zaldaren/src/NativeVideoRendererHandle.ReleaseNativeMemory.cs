/*
 * Withdraws the GC memory pressure recorded for this renderer handle and resets the pointer
 * through the TextureBase view.
 */
#define CODE_ANALYSIS
using System;
using System.Diagnostics.CodeAnalysis;

internal partial class NativeVideoRendererHandle : IDisposable {
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Optimization false positive")]
    private unsafe void ReleaseNativeMemory() {
        long bytesAllocated = this.memoryPressure;

        if (0 < bytesAllocated) {
            System.GC.RemoveMemoryPressure(bytesAllocated);
        } else if (bytesAllocated < 0) {
            System.GC.AddMemoryPressure(-bytesAllocated);
        }

        // The field is cleared before the reset, so a second call makes no GC call at all.
        this.memoryPressure = 0;

        ((TextureBase)this).resetPtr(null);
    }
}
