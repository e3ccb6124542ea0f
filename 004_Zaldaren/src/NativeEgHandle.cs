/*
 * Reverses this handle's recorded GC memory pressure, clears the field, and resets the pointer
 * through the OwnedEgHandle view.
 */
#define CODE_ANALYSIS
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Permissions;

internal partial class NativeEgHandle : IDisposable {
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Optimization false positive")]
    private unsafe void _finalizer() {
        long bytesAllocated = this.memoryPressure;

        // A record of 2048 removes 2048 and a record of -2048 adds 2048, while a record of zero
        // makes no GC call.
        if (0 < bytesAllocated) {
            System.GC.RemoveMemoryPressure(bytesAllocated);
        } else if (bytesAllocated < 0) {
            System.GC.AddMemoryPressure(-bytesAllocated);
        }

        this.memoryPressure = 0;

        ((OwnedEgHandle)this).resetPtr(null);
    }
}
