/*
 * Gives three native wrapper classes the same private ResetNative step: zero MemoryPressure, then
 * pass 0 to resetPtr through each class's resettable interface.
 */
#define CODE_ANALYSIS

using System;
using System.Diagnostics.CodeAnalysis;

internal partial class NativeBuffer : IDisposable
{
    /// <summary>
    /// SuppressMessage is only kept in the build when CODE_ANALYSIS is defined, hence the define
    /// above.
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Optimization false positive")]
    private unsafe void ResetNative()
    {
        MemoryPressure = 0L;
        ((IResettableBuffer)this).resetPtr(0L);
    }
}

internal partial class NativeArray : IDisposable
{
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Optimization false positive")]
    private unsafe void ResetNative()
    {
        // Same order as in NativeBuffer: the pressure value first, then the pointer.
        MemoryPressure = 0L;
        ((IResettableArray)this).resetPtr(0L);
    }
}

internal partial class NativeMatrix : IDisposable
{
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Optimization false positive")]
    private unsafe void ResetNative()
    {
        MemoryPressure = 0L;
        ((IResettableMatrix)this).resetPtr(0L);
    }
}
