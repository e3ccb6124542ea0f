/*
 * Holds a raw std.dk pointer and a byte count reported to the garbage collector as memory
 * pressure, and releases both through reset or Dispose. Every release path sets MemoryPressure to
 * zero and then calls resetPtr, which frees any current pointer. Because those paths cast this to
 * NativeOwnedPointer, they work only on instances of that subclass.
 */
using std;
using System;

internal class NativeHandleBase : IDisposable
{
    protected unsafe std.dk* pointer;
    protected long memoryPressure;

    public unsafe NativeHandleBase()
    {
        this.pointer = null;
        this.memoryPressure = 0L;
    }

    private unsafe void InternalDispose()
    {
        this.MemoryPressure = 0L;
        ((NativeOwnedPointer)this).resetPtr((std.dk*)null);
    }

    public unsafe void reset()
    {
        this.MemoryPressure = 0L;
        ((NativeOwnedPointer)this).resetPtr((std.dk*)null);
    }

    /// <summary>
    /// Adjusts the reported pressure first, then hands p over; the handle frees p on the next reset
    /// or Dispose.
    /// </summary>
    public unsafe void reset(std.dk* p, long memoryPressure)
    {
        this.MemoryPressure = memoryPressure;
        ((NativeOwnedPointer)this).resetPtr(p);
    }

    public unsafe std.dk* Get()
    {
        return this.pointer;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public static unsafe std.dk* op_MemberSelection(NativeHandleBase sptr)
    {
        return sptr.pointer;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    public static unsafe std.dk* op_PointerDereference(NativeHandleBase sptr)
    {
        return sptr.pointer;
    }

    public long MemoryPressure
    {
        get
        {
            return this.memoryPressure;
        }
        set
        {
            // Only the difference is reported to the GC: going from 100 to 40 removes 60, going
            // from 100 to 150 adds 50, and an equal value reports nothing.
            long memoryPressure = this.memoryPressure;
            if (value < memoryPressure)
                GC.RemoveMemoryPressure(memoryPressure - value);
            else if (memoryPressure < value)
                GC.AddMemoryPressure(value - memoryPressure);
            this.memoryPressure = value;
        }
    }

    [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected virtual unsafe void Dispose(bool disposing)
    {
        if (disposing)
        {
            this.MemoryPressure = 0L;
            ((NativeOwnedPointer)this).resetPtr((std.dk*)null);
        }
        else
        {
            this.MemoryPressure = 0L;
            ((NativeOwnedPointer)this).resetPtr((std.dk*)null);
        }
    }

    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }
}
