/*
 * Undoes this handle's recorded GC memory pressure and resets the pointer through the ClipBase
 * view.
 */
#define CODE_ANALYSIS
using System;
using System.Diagnostics.CodeAnalysis;

internal partial class MuxFilterHandle : IDisposable {
    /// <summary>
    /// Defining CODE_ANALYSIS above is what keeps this suppression attribute, which is conditional
    /// on that symbol, on the method.
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Optimization false positive")]
    private unsafe void FinalizeCore() {
        long bytesAllocated = this.memoryPressure;

        if (0 < bytesAllocated) {
            System.GC.RemoveMemoryPressure(bytesAllocated);
        } else if (bytesAllocated < 0) {
            System.GC.AddMemoryPressure(-bytesAllocated);
        }

        this.memoryPressure = 0;

        ((ClipBase)this).resetPtr(null);
    }
}
