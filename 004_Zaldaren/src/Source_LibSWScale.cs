/*
 * Six more partial disposer classes, for video and audio buffer, target and source handles, carry
 * the same private ReleaseMemoryPressure step. Each reverses whatever net amount memoryPressure
 * holds in the GC's unmanaged-memory accounting, sets the field to zero, and then calls
 * resetPtr(0) through a cast of this to its matching handle type. A second run makes no GC call
 * for the settled amount, because the field is already zero by then.
 */
#define CODE_ANALYSIS

using global::System;
using global::System.Diagnostics.CodeAnalysis;

internal partial class VideoBufferHandleDisposer : IDisposable
{
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Optimization false positive")]
    private unsafe void ReleaseMemoryPressure()
    {
        // A stored value of 0 skips both GC calls, so only the field reset and the pointer reset
        // happen.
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
        ((VideoBufferHandle)this).resetPtr(0);
    }
}

internal partial class VideoTargetHandleDisposer : IDisposable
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
        ((VideoTargetHandle)this).resetPtr(0);
    }
}

internal partial class VideoSourceHandleDisposer : IDisposable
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

        // Zeroing comes after the GC call, so if that call throws, the field keeps its amount and
        // resetPtr is never reached.
        memoryPressure = 0L;
        ((VideoSourceHandle)this).resetPtr(0);
    }
}

internal partial class AudioBufferHandleDisposer : IDisposable
{
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Optimization false positive")]
    private unsafe void ReleaseMemoryPressure()
    {
        var pressure = memoryPressure;
        if (0L < pressure)
        {
            // The strict 0L < pressure test keeps zero out of RemoveMemoryPressure, which rejects
            // amounts that are not positive.
            GC.RemoveMemoryPressure(pressure);
        }
        else if (pressure < 0L)
        {
            GC.AddMemoryPressure(-pressure);
        }

        memoryPressure = 0L;
        ((AudioBufferHandle)this).resetPtr(0);
    }
}

internal partial class AudioTargetHandleDisposer : IDisposable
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
        ((AudioTargetHandle)this).resetPtr(0);
    }
}

internal partial class AudioSourceHandleDisposer : IDisposable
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

        // resetPtr(0) is reached through a cast to AudioSourceHandle, so the call succeeds only
        // when this instance is of that type at run time.
        memoryPressure = 0L;
        ((AudioSourceHandle)this).resetPtr(0);
    }
}
