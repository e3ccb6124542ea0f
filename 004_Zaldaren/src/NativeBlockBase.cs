/*
 * Holds a pointer to a native pixel buffer and keeps the garbage collector's memory-pressure
 * figure in step with that buffer. Each reset overload, and the disposing path, first sets the
 * pressure and then passes the new pointer to NativeArrayBuffer.resetPtr, which frees the old
 * buffer. The instance must therefore be a NativeArrayBuffer, or the cast throws
 * InvalidCastException.
 */
using System;
using Zaldaren.Replay.Platform;

internal unsafe partial class NativeBlockBase : IDisposable
{
    protected PixelData* pointer;
    protected long memoryPressure;

    public NativeBlockBase()
    {
        pointer = null;
        memoryPressure = 0L;
    }

    private void ReleaseBuffer()
    {
        MemoryPressure = 0L;
        ((NativeArrayBuffer)this).resetPtr(null);
    }

    public void reset()
    {
        MemoryPressure = 0L;
        ((NativeArrayBuffer)this).resetPtr(null);
    }

    public void reset(PixelData* p)
    {
        MemoryPressure = 0L;
        ((NativeArrayBuffer)this).resetPtr(p);
    }

    public void reset(PixelData* p, long memoryPressure)
    {
        MemoryPressure = memoryPressure;
        ((NativeArrayBuffer)this).resetPtr(p);
    }

    public PixelData* GetPointer()
    {
        return pointer;
    }

    /// <summary>
    /// Returns the raw pointer without giving up ownership, so the block still frees it on reset or
    /// dispose.
    /// </summary>
    public static implicit operator PixelData*(NativeBlockBase block)
    {
        return block.pointer;
    }

    public long MemoryPressure
    {
        get
        {
            return memoryPressure;
        }
        // Reports only the difference to the GC, so the registered total always equals the last
        // value set. Going from 100 to 40 removes 60, going from 40 to 100 adds 60, and an equal
        // value reports nothing.
        set
        {
            long current = memoryPressure;
            if (value < current)
            {
                GC.RemoveMemoryPressure(current - value);
            }
            else if (current < value)
            {
                GC.AddMemoryPressure(value - current);
            }
            memoryPressure = value;
        }
    }

    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            ReleaseBuffer();
        }
        else
        {
            ReleaseNativeMemory();
        }
    }

    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }
}
