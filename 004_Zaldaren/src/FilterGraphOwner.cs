/*
 * Wraps one native ComposerVideoRendererFilter pointer together with a byte count that has been
 * reported to the garbage collector as memory pressure. Each reset overload and the MemoryPressure
 * setter first move the GC's accounting from the stored count to the new one and then store that
 * count. The reset overloads then hand the pointer to resetPtr. Get, op_MemberSelection and the
 * implicit conversion all return the stored pointer as it is. Dispose(true) runs ClearMemory,
 * which brings the pressure back to zero and resets the pointer to null, while Dispose(false)
 * calls ReleaseNativeMemory instead.
 */
using System;
using System.Runtime.InteropServices;

internal unsafe partial class FilterGraphOwner : IDisposable
{
    protected Zaldaren.Replay.Platform.ComposerVideoRendererFilter* composerFilter;
    protected long memoryPressure;

    private void ClearMemory()
    {
        var current = this.memoryPressure;
        // Undoes whatever is reported so the net amount becomes zero. A positive count is removed,
        // and a negative one, such as -40, is offset by adding 40.
        if (0L < current)
        {
            GC.RemoveMemoryPressure(current);
        }
        else if (current < 0L)
        {
            GC.AddMemoryPressure(-current);
        }
        this.memoryPressure = 0L;
        ((ComposerFilterHandle)this).resetPtr(null);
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
        ((ComposerFilterHandle)this).resetPtr(null);
    }

    public void reset(Zaldaren.Replay.Platform.ComposerVideoRendererFilter* pointer)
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
        ((ComposerFilterHandle)this).resetPtr(pointer);
    }

    public void reset(Zaldaren.Replay.Platform.ComposerVideoRendererFilter* pointer, long memoryPressure)
    {
        var current = this.memoryPressure;
        // Only the difference goes to the GC. Moving from 100 to 300 adds 200, moving from 500 to
        // 300 removes 200, and an equal value makes no call.
        if (memoryPressure < current)
        {
            GC.RemoveMemoryPressure(current - memoryPressure);
        }
        else if (current < memoryPressure)
        {
            GC.AddMemoryPressure(memoryPressure - current);
        }
        this.memoryPressure = memoryPressure;
        ((ComposerFilterHandle)this).resetPtr(pointer);
    }

    public Zaldaren.Replay.Platform.ComposerVideoRendererFilter* Get()
    {
        return this.composerFilter;
    }

    /// <summary>
    /// Static counterpart of Get. A null sptr throws NullReferenceException when the field is read.
    /// </summary>
    public static Zaldaren.Replay.Platform.ComposerVideoRendererFilter* op_MemberSelection(FilterGraphOwner sptr)
    {
        return sptr.composerFilter;
    }

    public static implicit operator Zaldaren.Replay.Platform.ComposerVideoRendererFilter*(FilterGraphOwner sptr)
    {
        return sptr.composerFilter;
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

    public FilterGraphOwner()
    {
        this.composerFilter = null;
        this.memoryPressure = 0L;
    }
}
