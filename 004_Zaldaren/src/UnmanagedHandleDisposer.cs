/*
 * UnmanagedHandleDisposer gets a private ReleaseMemoryPressure that undoes the net GC pressure
 * stored in memoryPressure, zeroes it, and calls resetPtr(0) on this viewed as ManagedHandleBase.
 */
#define CODE_ANALYSIS

using global::System;
using global::System.Diagnostics.CodeAnalysis;

internal partial class UnmanagedHandleDisposer : IDisposable
{
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Optimization false positive")]
    private unsafe void ReleaseMemoryPressure()
    {
        var pressure = memoryPressure;
        if (0L < pressure)
        {
            GC.RemoveMemoryPressure(pressure);
        }
        else if (pressure < 0L)
        {
            GC.AddMemoryPressure(-pressure);
        }

        memoryPressure = 0L;
        ((ManagedHandleBase)this).resetPtr(0);
    }
}
