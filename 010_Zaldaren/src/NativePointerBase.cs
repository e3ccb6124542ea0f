/*
 * Holds one native tag_SCRIPT_ITEM pointer together with a GC memory-pressure amount, and releases
 * both on reset or disposal. Every pointer swap goes through ScriptItemPointer.resetPtr by casting
 * this, so an instance must be a ScriptItemPointer. The MemoryPressure setter keeps the pressure
 * added to the collector equal to the stored amount.
 */
using System;
using System.Runtime;
using System.Runtime.ConstrainedExecution;
using System.Runtime.ExceptionServices;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using System.Diagnostics.CodeAnalysis;

internal unsafe class NativePointerBase : IDisposable
{
    #region Fields
    protected tag_SCRIPT_ITEM* nativePointer;
    protected long memoryPressure;

    #endregion

    #region Public Methods

    public NativePointerBase(tag_SCRIPT_ITEM* p)
    {
        // Starts null so that the first resetPtr call, which releases the held pointer before
        // storing the new one, is handed null.
        this.nativePointer = null;
        this.memoryPressure = 0;
        this.MemoryPressure = 0;
        ((ScriptItemPointer)this).resetPtr(p);
    }

    public void reset()
    {
        this.MemoryPressure = 0;
        ((ScriptItemPointer)this).resetPtr(null);
    }

    public void reset(tag_SCRIPT_ITEM* p, long memoryPressure)
    {
        // Pressure is adjusted before the pointer swap, so the collector sees the new amount while
        // the old object is being released.
        this.MemoryPressure = memoryPressure;
        ((ScriptItemPointer)this).resetPtr(p);
    }

    public tag_SCRIPT_ITEM* GetPointer()
    {
        return nativePointer;
    }

    [SpecialName]
    public static tag_SCRIPT_ITEM* op_MemberSelection(NativePointerBase sptr)
    {
        return sptr.nativePointer;
    }

    [SpecialName]
    public static tag_SCRIPT_ITEM* op_PointerDereference(NativePointerBase sptr)
    {
        return sptr.nativePointer;
    }

    #endregion

    #region Properties
    public long MemoryPressure
    {
        get
        {
            return memoryPressure;
        }
        set
        {
            // Only the difference goes to the GC. Changing from 100 to 40 removes 60, going from
            // 40 to 100 adds 60, and equal values change nothing.
            long p = this.memoryPressure;

            if (value < p)
                GC.RemoveMemoryPressure(p - value);
            else if (p < value)
                GC.AddMemoryPressure(value - p);

            memoryPressure = value;
        }
    }
    #endregion

    #region Virtual

    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose(bool isDisposing)
    {
        // Both paths clear the pressure and release the pointer, so a call with false does the
        // same work as explicit disposal.
        if (!isDisposing)
        {
            MemoryPressure = 0;
            ((ScriptItemPointer)this).resetPtr(null);

            return;
        }

        MemoryPressure = 0;
        ((ScriptItemPointer)this).resetPtr(null);
    }

    #endregion

    #region IDisposable Members

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
        // Keeps this object reachable until Dispose(true) and SuppressFinalize have run.
        GC.KeepAlive(this);
    }

    #endregion
}
