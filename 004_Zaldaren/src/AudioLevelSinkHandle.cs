/*
 * Holds a raw pointer to a native AudioLevelSink together with an amount of memory pressure
 * reported to the garbage collector, so the collector's view of unmanaged memory follows the
 * pointer the handle holds. The reset overloads first set the pressure and then pass the new
 * pointer to resetPtr, while Dispose(true) goes through Release, which removes all pressure before
 * calling resetPtr(null). Implicit conversions expose the pointer and whether it is non-null.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

internal partial class AudioLevelSinkHandle :
    IDisposable
{
    protected unsafe Zaldaren.Replay.Platform.AudioLevelSink* Pointer;
    protected long memoryPressure;

    public unsafe AudioLevelSinkHandle()
    {
        Pointer = default(Zaldaren.Replay.Platform.AudioLevelSink*);
        memoryPressure = 0;
    }

    [SpecialName]
    public static unsafe Zaldaren.Replay.Platform.AudioLevelSink* op_MemberSelection(AudioLevelSinkHandle sptr)
    {
        return sptr.Pointer;
    }

    public unsafe void reset()
    {
        this.MemoryPressure = 0;
        this.resetPtr(null);
    }

    public unsafe void reset(Zaldaren.Replay.Platform.AudioLevelSink* p)
    {
        this.MemoryPressure = 0;
        this.resetPtr(p);
    }

    public unsafe void reset(Zaldaren.Replay.Platform.AudioLevelSink* p, long memoryPressure)
    {
        this.MemoryPressure = memoryPressure;
        this.resetPtr(p);
    }

    public unsafe Zaldaren.Replay.Platform.AudioLevelSink* GetPointer()
    {
        return this.Pointer;
    }

    public static unsafe implicit operator Zaldaren.Replay.Platform.AudioLevelSink*(AudioLevelSinkHandle sptr)
    {
        return sptr.Pointer;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe implicit operator bool(AudioLevelSinkHandle sptr)
    {
        // Lets callers test the handle directly, as in if (handle); true exactly when a pointer is
        // held.
        return sptr.Pointer != null;
    }

    public long MemoryPressure
    {
        get
        {
            return this.memoryPressure;
        }
        set
        {
            // Only the difference from the stored value is reported, so moving from 100 to 40
            // removes 60 and the collector's total matches the new value.
            long oldPressure = this.memoryPressure;
            if (value < oldPressure)
            {
                GC.RemoveMemoryPressure(oldPressure - value);
            }
            else if (oldPressure < value)
            {
                GC.AddMemoryPressure(value - oldPressure);
            }

            this.memoryPressure = value;
        }
    }

    private unsafe void Release()
    {
        long pressure = this.memoryPressure;
        // A negative amount, which the setter permits, is cancelled by adding its magnitude back,
        // so the collector ends where it started.
        if (0 < pressure)
        {
            GC.RemoveMemoryPressure(pressure);
        }
        else if (pressure < 0)
        {
            GC.AddMemoryPressure(-pressure);
        }

        this.memoryPressure = 0;

        this.resetPtr(null);
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing)
        {
            Release();
        }
        else
        {
            FinalizeCore();
        }
    }

    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }
}
