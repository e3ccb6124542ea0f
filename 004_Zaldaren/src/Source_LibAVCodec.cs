/*
 * Six partial disposer classes each get the same private ReleaseMemoryPressure step. It reads the
 * net amount stored in memoryPressure and hands it back to the garbage collector's
 * unmanaged-memory accounting with the opposite sign. It then zeroes the field and calls
 * resetPtr(0) on the same object cast to a specific handle type. The CODE_ANALYSIS symbol keeps
 * the SuppressMessage attributes in the build, because that attribute is conditional on it.
 */
#define CODE_ANALYSIS

using global::Zaldaren.Replay.Platform;
using global::System;
using global::System.Diagnostics.CodeAnalysis;

internal partial class AutoSourceFormatContextDisposer : IDisposable
{
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Optimization false positive")]
    private unsafe void ReleaseMemoryPressure()
    {
        // The field is copied into a local so the sign test and the amount passed to the GC use
        // one value: 4096 becomes RemoveMemoryPressure(4096), -4096 becomes
        // AddMemoryPressure(4096), and 0 calls neither.
        var pressure = memoryPressure;
        if (0L < pressure)
        {
            GC.RemoveMemoryPressure(pressure);
        }
        else if (pressure < 0L)
        {
            // Negating turns the stored negative amount into the positive argument
            // AddMemoryPressure requires, so both branches pass only values above zero.
            GC.AddMemoryPressure(-pressure);
        }

        // Clearing the field before resetPtr means a repeated call, or a call after resetPtr has
        // thrown, makes no further GC adjustment.
        memoryPressure = 0L;
        ((AutoSourceAVFormatContext)this).resetPtr(0);
    }
}

internal partial class AutoTargetFormatContextDisposer : IDisposable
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
        ((AutoTargetAVFormatContext)this).resetPtr(0);
    }
}

internal partial class AutoAvFrameDisposer : IDisposable
{
    /// <summary>
    /// The cast to AutoAVFrame needs this object to be that type at run time; otherwise it throws
    /// InvalidCastException before resetPtr runs, after the pressure has already been settled.
    /// </summary>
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
        ((AutoAVFrame)this).resetPtr(0);
    }
}

internal partial class AutoAvPictureDisposer : IDisposable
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
        ((AutoAVPicture)this).resetPtr(0);
    }
}

internal partial class AutoSwsContextDisposer : IDisposable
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
        ((AutoSwsContext)this).resetPtr(0);
    }
}

internal partial class AutoSwrContextDisposer : IDisposable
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
        ((AutoSwrContext)this).resetPtr(0);
    }
}
