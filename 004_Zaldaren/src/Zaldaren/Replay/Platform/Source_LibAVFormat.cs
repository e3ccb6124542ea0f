/*
 * Four partial disposer types receive the same release step: reverse the net GC pressure in
 * memoryPressure, zero it, and call resetPtr(0) through a cast. The file also declares
 * AvBufferAllocator, which derives from PointerHandleBase and gets NativeBufferElement arrays from
 * av_malloc. It throws OutOfMemoryException when a non-empty request comes back null. Because
 * PointerHandleBase's release step casts this to AvBufferAllocator, that step can complete only on
 * allocator instances.
 */
#define CODE_ANALYSIS

using global::Zaldaren.Replay.Platform;
using global::System;
using global::System.Diagnostics.CodeAnalysis;

internal partial class PlatformHandleDisposer : IDisposable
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
        ((PlatformHandle)this).resetPtr(0);
    }
}

internal partial class FormatHandleDisposer : IDisposable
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
        ((FormatHandleBase)this).resetPtr(0);
    }
}

internal partial class PointerHandleBase : IDisposable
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

        // Casting the base class to its own subclass means a plain PointerHandleBase, or any other
        // subclass, throws InvalidCastException here, after the pressure has already been settled.
        memoryPressure = 0L;
        ((AvBufferAllocator)this).resetPtr(0);
    }
}

namespace Zaldaren.Replay.Platform
{
    internal unsafe class AvBufferAllocator : global::PointerHandleBase
    {
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "Translating C semantics")]
        private static NativeBufferElement* AllocateElements(int count)
        {
            // The byte count is count << 2, four bytes per element, so a count of 10 asks for 40
            // bytes. The shift is unchecked, so a negative count becomes a very large unsigned
            // size.
            var buffer = (NativeBufferElement*)global::NativeMethods.av_malloc((uint)(count << 2));
            // A null result counts as failure only for a non-zero count. For zero, the pointer is
            // returned just as av_malloc gave it, which may be null.
            if (count != 0 && buffer == null)
            {
                throw new OutOfMemoryException();
            }

            return buffer;
        }
    }
}

internal partial class FrameBufferHandleDisposer : IDisposable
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
        ((FrameBufferHandle)this).resetPtr(0);
    }
}
