/*
 * Adds the same private ResetNative step to NativeStream and NativeHandle, zeroing MemoryPressure
 * and then passing 0 to resetPtr through their resettable interfaces.
 */
#define CODE_ANALYSIS

using System;
using System.Diagnostics.CodeAnalysis;

internal partial class NativeStream : IDisposable
{
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Optimization false positive")]
    private unsafe void ResetNative()
    {
        MemoryPressure = 0L;
        ((IResettableStream)this).resetPtr(0L);
    }
}

internal partial class NativeHandle : IDisposable
{
    /// <summary>
    /// Without the CODE_ANALYSIS define this suppression would not be compiled in.
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Optimization false positive")]
    private unsafe void ResetNative()
    {
        MemoryPressure = 0L;
        ((IResettableHandle)this).resetPtr(0L);
    }
}
