/*
 * Clears the GC memory pressure recorded for this byte buffer, then resets its pointer through the
 * AutoByteBuffer view.
 */
#define CODE_ANALYSIS
using System;
using System.Diagnostics.CodeAnalysis;
using System.Security.Permissions;
using Zaldaren.Replay.Platform;

internal partial class ByteBufferHandle : IDisposable {
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Optimization false positive")]
    private unsafe void ReleaseNativeMemory() {
        long bytesAllocated = this.memoryPressure;

        if (0 < bytesAllocated) {
            System.GC.RemoveMemoryPressure(bytesAllocated);
        } else if (bytesAllocated < 0) {
            System.GC.AddMemoryPressure(-bytesAllocated);
        }

        // Because the field is reset before resetPtr runs, calling this method again leaves the GC
        // accounting unchanged.
        this.memoryPressure = 0;

        ((AutoByteBuffer)this).resetPtr(null);
    }
}
