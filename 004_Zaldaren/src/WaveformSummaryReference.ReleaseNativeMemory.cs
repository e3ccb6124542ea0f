/*
 * Reverses the recorded GC memory pressure of this waveform summary reference and resets the
 * pointer through the WaveformSummaryHandle view.
 */
#define CODE_ANALYSIS
using System;
using System.Diagnostics.CodeAnalysis;

internal partial class WaveformSummaryReference : IDisposable {
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Optimization false positive")]
    private unsafe void ReleaseNativeMemory() {
        long bytesAllocated = this.memoryPressure;

        if (0 < bytesAllocated) {
            System.GC.RemoveMemoryPressure(bytesAllocated);
        } else if (bytesAllocated < 0) {
            System.GC.AddMemoryPressure(-bytesAllocated);
        }

        // The field is zeroed before resetPtr, so repeating the call leaves the GC accounting
        // untouched.
        this.memoryPressure = 0;

        ((WaveformSummaryHandle)this).resetPtr(null);
    }
}
