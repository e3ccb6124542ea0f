/*
 * Balances this format context's recorded GC memory pressure, zeroes the record, and resets the
 * pointer through the AutoSourceAVFormatContext view.
 */
#define CODE_ANALYSIS
using System;
using System.Diagnostics.CodeAnalysis;
using System.Security.Permissions;
using Zaldaren.Replay.Platform;

internal partial class FormatContextHandle : IDisposable {
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Optimization false positive")]
    private unsafe void finalize() {
        long bytesAllocated = this.memoryPressure;

        // With memoryPressure at 1000 this calls RemoveMemoryPressure(1000), and with -1000 it
        // calls AddMemoryPressure(1000).
        if (0 < bytesAllocated) {
            System.GC.RemoveMemoryPressure(bytesAllocated);
        } else if (bytesAllocated < 0) {
            System.GC.AddMemoryPressure(-bytesAllocated);
        }

        this.memoryPressure = 0;

        ((AutoSourceAVFormatContext)this).resetPtr(null);
    }
}
