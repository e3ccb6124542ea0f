/*
 * Owns one ICaptureGraphBuilder2 pointer along with the amount of memory pressure currently
 * reported to the garbage collector for it. The reset overloads and the MemoryPressure setter keep
 * the GC figure equal to the stored field by reporting only the change, and the reset overloads
 * then pass the new pointer, or null, to resetPtr. Defining CODE_ANALYSIS keeps the
 * SuppressMessage attribute below in the compiled metadata, because that attribute is conditional
 * on the symbol. Both Dispose paths end with zero pressure and a null pointer: Dispose(true) goes
 * through ClearMemory and Dispose(false) through ReleaseNativeMemory.
 */
#define CODE_ANALYSIS

using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

internal unsafe class NativeCaptureGraphBuilder : IDisposable
{
    protected ICaptureGraphBuilder2* graphBuilderPointer;
    protected long memoryPressure;

    public NativeCaptureGraphBuilder()
    {
        this.graphBuilderPointer = null;
        this.memoryPressure = 0L;
    }

    private void ClearMemory()
    {
        var current = this.memoryPressure;
        if (0L < current)
        {
            GC.RemoveMemoryPressure(current);
        }
        else if (current < 0L)
        {
            GC.AddMemoryPressure(-current);
        }
        this.memoryPressure = 0L;
        ((NativePointerHandle)this).resetPtr(null);
    }

    /// <summary>
    /// Reached only from Dispose(false) in this class. The attribute marks the CA1811 uncalled-code
    /// warning for it as a false positive.
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Optimization false positive")]
    private void ReleaseNativeMemory()
    {
        var current = this.memoryPressure;
        if (0L < current)
        {
            GC.RemoveMemoryPressure(current);
        }
        else if (current < 0L)
        {
            GC.AddMemoryPressure(-current);
        }
        this.memoryPressure = 0L;
        ((NativePointerHandle)this).resetPtr(null);
    }

    public void reset()
    {
        var current = this.memoryPressure;
        if (0L < current)
        {
            GC.RemoveMemoryPressure(current);
        }
        else if (current < 0L)
        {
            GC.AddMemoryPressure(-current);
        }
        this.memoryPressure = 0L;
        ((NativePointerHandle)this).resetPtr(null);
    }

    public void reset(ICaptureGraphBuilder2* pointer)
    {
        var current = this.memoryPressure;
        if (0L < current)
        {
            GC.RemoveMemoryPressure(current);
        }
        else if (current < 0L)
        {
            GC.AddMemoryPressure(-current);
        }
        this.memoryPressure = 0L;
        ((NativePointerHandle)this).resetPtr(pointer);
    }

    /// <summary>
    /// Pressure and pointer change together. With 64 reported and a call passing 0, the GC is told
    /// to remove 64 before resetPtr takes the new pointer.
    /// </summary>
    public void reset(ICaptureGraphBuilder2* pointer, long memoryPressure)
    {
        var current = this.memoryPressure;
        if (memoryPressure < current)
        {
            GC.RemoveMemoryPressure(current - memoryPressure);
        }
        else if (current < memoryPressure)
        {
            GC.AddMemoryPressure(memoryPressure - current);
        }
        this.memoryPressure = memoryPressure;
        ((NativePointerHandle)this).resetPtr(pointer);
    }

    public ICaptureGraphBuilder2* Get()
    {
        return this.graphBuilderPointer;
    }

    public static ICaptureGraphBuilder2* op_MemberSelection(NativeCaptureGraphBuilder sptr)
    {
        return sptr.graphBuilderPointer;
    }

    public long MemoryPressure
    {
        get
        {
            return this.memoryPressure;
        }
        set
        {
            var current = this.memoryPressure;
            // Because the stored value is compared first, setting the same amount again makes no
            // GC call at all.
            if (value < current)
            {
                GC.RemoveMemoryPressure(current - value);
            }
            else if (current < value)
            {
                GC.AddMemoryPressure(value - current);
            }
            this.memoryPressure = value;
        }
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            ClearMemory();
        }
        else
        {
            ReleaseNativeMemory();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
