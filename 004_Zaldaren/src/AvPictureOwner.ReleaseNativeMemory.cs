/*
 * Settles the GC memory pressure recorded for this picture owner, then resets the pointer through
 * the AutoAVPicture view.
 */
#define CODE_ANALYSIS
using System;
using System.Diagnostics.CodeAnalysis;
using System.Security.Permissions;
using Zaldaren.Replay.Platform;

internal partial class AvPictureOwner : IDisposable {
    /// <summary>
    /// The suppression attribute is conditional on CODE_ANALYSIS, so it stays on the method only
    /// because that symbol is defined at the top.
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Optimization false positive")]
    private unsafe void ReleaseNativeMemory() {
        long bytesAllocated = this.memoryPressure;

        if (0 < bytesAllocated) {
            System.GC.RemoveMemoryPressure(bytesAllocated);
        } else if (bytesAllocated < 0) {
            System.GC.AddMemoryPressure(-bytesAllocated);
        }

        this.memoryPressure = 0;

        ((AutoAVPicture)this).resetPtr(null);
    }
}
