/*
 * Reverses the recorded GC memory pressure of this filter graph owner, then resets the pointer
 * through the ComposerFilterHandle view.
 */
#define CODE_ANALYSIS
using System;
using System.Diagnostics.CodeAnalysis;

internal partial class FilterGraphOwner : IDisposable {
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Optimization false positive")]
    private unsafe void ReleaseNativeMemory() {
        long bytesAllocated = this.memoryPressure;

        if (0 < bytesAllocated) {
            System.GC.RemoveMemoryPressure(bytesAllocated);
        } else if (bytesAllocated < 0) {
            System.GC.AddMemoryPressure(-bytesAllocated);
        }

        // Zeroing the field first keeps a later call from removing the same bytes twice.
        this.memoryPressure = 0;

        ((ComposerFilterHandle)this).resetPtr(null);
    }
}
