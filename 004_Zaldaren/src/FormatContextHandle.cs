/*
 * Holds an owned AVFormatContext pointer together with the amount of unmanaged memory reported to
 * the garbage collector for it. Every reset overload and the MemoryPressure setter report only the
 * difference between the old and new amounts, so the collector's running total stays equal to the
 * stored figure. Pointer replacement is delegated to resetPtr on AutoSourceAVFormatContext, so
 * instances must be of that type. Explicit disposal releases the pressure and the pointer, while
 * the finalizer path calls finalize instead.
 */
#region

using System;
using FFmpeg.AutoGen;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Zaldaren.Replay.Platform;

#endregion

internal unsafe partial class FormatContextHandle : IDisposable
{
    protected AVFormatContext* context;
    /// <summary>
    /// Bytes currently reported to the collector on behalf of this handle; it can be negative, in
    /// which case the collector was told to subtract that much.
    /// </summary>
    protected long memoryPressure;

    public FormatContextHandle()
    {
        context = null;
        memoryPressure = 0;
    }

    private void Free()
    {
        // Undoes the stored pressure whatever its sign, e.g. 1256 is removed and -300 is added
        // back as 300, leaving a net change of zero.
        var n = memoryPressure;
        if (0 < n)
        {
            GC.RemoveMemoryPressure(n);
        }
        else if (n < 0)
        {
            GC.AddMemoryPressure(-n);
        }
        memoryPressure = 0;

        ((AutoSourceAVFormatContext) this).resetPtr(null);
    }

    ~FormatContextHandle()
    {
        Dispose(false);
    }

    public void reset()
    {
        var n = memoryPressure;
        if (0 < n)
        {
            GC.RemoveMemoryPressure(n);
        }
        else if (n < 0)
        {
            GC.AddMemoryPressure(-n);
        }
        memoryPressure = 0;

        ((AutoSourceAVFormatContext) this).resetPtr(null);
    }

    public void reset(AVFormatContext* p)
    {
        long n;
        if (p != null)
        {
            // A non-null pointer is charged a fixed 1256 bytes; with 1256 already stored and p
            // null, 1256 is removed and the field becomes 0.
            n = 1256;
        }
        else
        {
            n = 0;
        }
        var m = memoryPressure;
        if (n < m)
        {
            GC.RemoveMemoryPressure(m - n);
        }
        else if (m < n)
        {
            GC.AddMemoryPressure(n - m);
        }
        memoryPressure = n;
        ((AutoSourceAVFormatContext) this).resetPtr(p);
    }

    public void reset(AVFormatContext* p, long memoryPressure)
    {
        var n = this.memoryPressure;
        if (memoryPressure < n)
        {
            GC.RemoveMemoryPressure(n - memoryPressure);
        }
        else if (n < memoryPressure)
        {
            GC.AddMemoryPressure(memoryPressure - n);
        }
        this.memoryPressure = memoryPressure;

        ((AutoSourceAVFormatContext) this).resetPtr(p);
    }

    /// <summary>
    /// Gets or sets the memory pressure.
    /// </summary>
    /// <value>
    /// The memory pressure.
    /// </value>
    public long MemoryPressure
    {
        set
        {
            var n = memoryPressure;
            if (value < n)
            {
                GC.RemoveMemoryPressure(n - value);
            }
            else if (n < value)
            {
                GC.AddMemoryPressure(value - n);
            }
            memoryPressure = value;
        }
        get
        {
            return memoryPressure;
        }
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            Free();
        }
        else
        {
            finalize();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        // Suppressing finalization after Free means finalize does not also run for this handle.
        GC.SuppressFinalize(this);
    }

    public AVFormatContext* GetContext()
    {
        return context;
    }

    [SpecialName]
    public static AVFormatContext* op_MemberSelection(FormatContextHandle sptr)
    {
        return sptr.context;
    }

    public static implicit operator AVFormatContext*(FormatContextHandle sptr)
    {
        return sptr.context;
    }
}
