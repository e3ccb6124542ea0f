/*
 * Returns this channel owner's recorded GC memory pressure and resets the pointer through the
 * ChannelBase view.
 */
#define CODE_ANALYSIS
using System;
using System.Diagnostics.CodeAnalysis;

internal partial class ChannelOwner : IDisposable {
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Optimization false positive")]
    private unsafe void ReleaseNativeMemory() {
        long bytesAllocated = this.memoryPressure;

        // Only strictly positive sizes reach the GC calls: a record of -256 becomes
        // AddMemoryPressure(256), and a record of 0 is skipped.
        if (0 < bytesAllocated) {
            System.GC.RemoveMemoryPressure(bytesAllocated);
        } else if (bytesAllocated < 0) {
            System.GC.AddMemoryPressure(-bytesAllocated);
        }

        this.memoryPressure = 0;

        ((ChannelBase)this).resetPtr(null);
    }
}
