/*
 * Holds a native VideoRenderer pointer and keeps the garbage collector's memory-pressure figure in
 * step with a stored byte count. Pointer changes go through the reset overloads, which first
 * cancel or adjust the reported pressure and then pass the pointer to resetPtr. The MemoryPressure
 * setter adjusts the figure alone without touching the pointer. Callers read the pointer through
 * Get, op_MemberSelection or an implicit conversion, and can test it through an implicit
 * conversion to bool. Dispose(true) clears both through ClearMemory, while Dispose(false) calls
 * ReleaseNativeMemory.
 */
using System;
using System.Runtime.InteropServices;

internal unsafe partial class NativeVideoRendererHandle : IDisposable
{
    protected Zaldaren.Replay.Platform.VideoRenderer* videoRenderer;
    protected long memoryPressure;

    public NativeVideoRendererHandle()
    {
        this.videoRenderer = null;
        this.memoryPressure = 0L;
    }

    private void ClearMemory()
    {
        // AddMemoryPressure and RemoveMemoryPressure take only positive sizes. A negative stored
        // amount is therefore cancelled by adding its magnitude, so -16 adds 16.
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
        ((TextureBase)this).resetPtr(null);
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
        ((TextureBase)this).resetPtr(null);
    }

    /// <summary>
    /// Replaces the pointer but drops the reported pressure to zero. The two-argument overload
    /// carries a new size along with the pointer.
    /// </summary>
    public void reset(Zaldaren.Replay.Platform.VideoRenderer* pointer)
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
        ((TextureBase)this).resetPtr(pointer);
    }

    public void reset(Zaldaren.Replay.Platform.VideoRenderer* pointer, long memoryPressure)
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
        ((TextureBase)this).resetPtr(pointer);
    }

    public Zaldaren.Replay.Platform.VideoRenderer* Get()
    {
        return this.videoRenderer;
    }

    public static Zaldaren.Replay.Platform.VideoRenderer* op_MemberSelection(NativeVideoRendererHandle sptr)
    {
        return sptr.videoRenderer;
    }

    public static implicit operator Zaldaren.Replay.Platform.VideoRenderer*(NativeVideoRendererHandle sptr)
    {
        return sptr.videoRenderer;
    }

    /// <summary>
    /// True only for a non-null pointer, so a handle can be tested directly in an if. A null handle
    /// itself throws NullReferenceException rather than yielding false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static implicit operator bool(NativeVideoRendererHandle sptr)
    {
        return sptr.videoRenderer != null;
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
}
