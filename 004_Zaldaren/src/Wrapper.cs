/*
 * Wraps raw native pointers in disposable handles that also report unmanaged memory to the garbage
 * collector through GC.AddMemoryPressure and GC.RemoveMemoryPressure. Each handle keeps a pointer
 * field and a memoryPressure count. Every reset path first moves the GC's tally by the difference
 * between the stored count and the new one, stores the new count, and then passes the pointer to
 * the matching Owned class's resetPtr. Both disposal paths bring the registered pressure back to
 * zero and reset the pointer to null. The accessors and operators return the raw pointer without
 * transferring ownership.
 */
#define CODE_ANALYSIS

using System;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;

#pragma warning disable 1591

internal partial class NativeEgHandle : IDisposable
{
    /// <summary>
    /// Apart from the constructor's initial null, this field is written only by
    /// OwnedEgHandle.resetPtr, which releases the previous pointer first.
    /// </summary>
    protected unsafe std.NativeEgTarget* EgPointer;
    /// <summary>
    /// Bytes currently reported to the GC for this handle. Each change is paired with an Add or
    /// Remove call for the difference, so the field and the GC's tally move together.
    /// </summary>
    protected long memoryPressure;

    public unsafe NativeEgHandle(std.NativeEgTarget* p)
    {
        // Both fields are cleared before _dtor runs, so _dtor has no pressure to undo and resetPtr
        // finds no old pointer to destroy. p is then adopted with memoryPressure left at 0, so
        // construction reports nothing to the GC.
        this.EgPointer = null;
        this.memoryPressure = 0;
        this._dtor();
        ((OwnedEgHandle)this).resetPtr(p);
    }

    private unsafe void _dtor() {
        // Both branches pass a strictly positive amount, because the GC methods throw for zero or
        // negative sizes. A negative count is undone by adding back its absolute value.
        if (0 < memoryPressure) {
            GC.RemoveMemoryPressure(memoryPressure);
        } else if (memoryPressure < 0) {
            GC.AddMemoryPressure(-memoryPressure);
        }
        memoryPressure = 0;
        ((OwnedEgHandle)this).resetPtr(null);
    }

    public unsafe void reset() {
        if (0 < memoryPressure) {
            GC.RemoveMemoryPressure(memoryPressure);
        } else if (memoryPressure < 0) {
            GC.AddMemoryPressure(-memoryPressure);
        }
        memoryPressure = 0;
        ((OwnedEgHandle)this).resetPtr(null);
    }

    public unsafe void reset(std.NativeEgTarget* p) {
        // A non-null p is counted as a fixed 24 and null as 0, and only the difference is
        // reported. Going from a pointer to null removes 24, while swapping one non-null pointer
        // for another makes no GC call.
        long size = p != null ? 24 : 0;
        if (size < memoryPressure) {
            GC.RemoveMemoryPressure(memoryPressure - size);
        } else if (memoryPressure < size) {
            GC.AddMemoryPressure(size - memoryPressure);
        }
        memoryPressure = size;
        ((OwnedEgHandle)this).resetPtr(p);
    }

    /// <summary>
    /// Uses the caller's count instead of the fixed size. For example, a stored 24 replaced with
    /// 100 adds 76, and replaced with 10 removes 14. The parameter shadows the field, so "this."
    /// marks the stored value.
    /// </summary>
    public unsafe void reset(std.NativeEgTarget* p, long memoryPressure) {
        if (memoryPressure < this.memoryPressure) {
            GC.RemoveMemoryPressure(this.memoryPressure - memoryPressure);
        } else if (this.memoryPressure < memoryPressure) {
            GC.AddMemoryPressure(memoryPressure - this.memoryPressure);
        }
        this.memoryPressure = memoryPressure;
        ((OwnedEgHandle)this).resetPtr(p);
    }

    public long MemoryPressure {
        get {
            return memoryPressure;
        }
        set {
            // Adjusts only the GC tally and the field; the held pointer is left unchanged.
            if (value < memoryPressure) {
                GC.RemoveMemoryPressure(memoryPressure - value);
            } else if (memoryPressure < value) {
                GC.AddMemoryPressure(value - memoryPressure);
            }
            memoryPressure = value;
        }
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        // True comes from Dispose(); false takes the _finalizer path.
        if (disposing) {
            _dtor();
        } else {
            _finalizer();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        // Called after the pointer and pressure have been released, so the finalization path does
        // not run for this object afterwards.
        GC.SuppressFinalize(this);
    }

    public unsafe std.NativeEgTarget* GetEgPointer()
    {
        return EgPointer;
    }

    public static unsafe std.NativeEgTarget* op_MemberSelection(NativeEgHandle sptr)
    {
        // Dereferences sptr, so a null handle throws NullReferenceException. The pointer remains
        // owned by the handle.
        return sptr.EgPointer;
    }
}

internal class OwnedEgHandle : NativeEgHandle
{
    public unsafe OwnedEgHandle(std.NativeEgTarget* p) : base(p)
    {

    }

    public unsafe void resetPtr(std.NativeEgTarget* p)
    {
        std.NativeEgTarget* tmp = this.EgPointer;
        // A null old pointer skips both calls. Otherwise the target is passed to
        // DestroyNativeEgTarget and then to Module1.@delete, and the field is overwritten only
        // after that.
        if (tmp != null) {
            Module1.DestroyNativeEgTarget(tmp);
            Module1.@delete(tmp);
        }
        this.EgPointer = p;
    }
}

/// <summary>
/// Has no constructor that takes a pointer. It starts empty, and a pointer enters only through
/// reset.
/// </summary>
internal class Direct3D9Handle : IDisposable
{
    protected unsafe IDirect3D9* Direct3D9Pointer;
    protected long memoryPressure;
    private unsafe void _dtor() {
        // Undoes whatever is registered, either positive or negative, and then hands resetPtr a
        // null pointer so the old pointer is released.
        if (0 < memoryPressure) {
            GC.RemoveMemoryPressure(memoryPressure);
        } else if (memoryPressure < 0) {
            GC.AddMemoryPressure(-memoryPressure);
        }
        memoryPressure = 0;
        ((OwnedDirect3D9Handle)this).resetPtr(null);
    }

    /// <summary>
    /// Performs the same steps as _dtor on the Dispose(false) path. The attribute suppresses the
    /// CA1811 uncalled-code report for this method.
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", 
        Justification="Optimization false positive")]
    private unsafe void _finalizer()
    {
        if (0 < memoryPressure)
            GC.RemoveMemoryPressure(memoryPressure);
        else if (memoryPressure < 0)
            GC.AddMemoryPressure(-memoryPressure);
        memoryPressure = 0;

        ((OwnedDirect3D9Handle)this).resetPtr(null);
    }

    public unsafe void reset() {
        if (0 < memoryPressure) {
            GC.RemoveMemoryPressure(memoryPressure);
        } else if (memoryPressure < 0) {
            GC.AddMemoryPressure(-memoryPressure);
        }
        memoryPressure = 0;
        ((OwnedDirect3D9Handle)this).resetPtr(null);
    }

    public unsafe void reset(IDirect3D9* p) {
        // Unlike NativeEgHandle.reset(p), this drops the count to 0 for any p, including a
        // non-null one. A pointer adopted here is therefore not reported to the GC; use the
        // two-argument overload to report a size.
        if (0 < memoryPressure) {
            GC.RemoveMemoryPressure(memoryPressure);
        } else if (memoryPressure < 0) {
            GC.AddMemoryPressure(-memoryPressure);
        }
        memoryPressure = 0;
        ((OwnedDirect3D9Handle)this).resetPtr(p);
    }

    public unsafe void reset(IDirect3D9* p, long memoryPressure) {
        // Example: a stored 0 replaced with 500 adds 500, and a later reset(p, 0) removes that
        // 500.
        if (memoryPressure < this.memoryPressure) {
            GC.RemoveMemoryPressure(this.memoryPressure - memoryPressure);
        } else if (this.memoryPressure < memoryPressure) {
            GC.AddMemoryPressure(memoryPressure - this.memoryPressure);
        }
        this.memoryPressure = memoryPressure;
        ((OwnedDirect3D9Handle)this).resetPtr(p);
    }

    public long MemoryPressure {
        get {
            return memoryPressure;
        }
        set {
            if (value < memoryPressure) {
                // Example: raising the value from 100 to 150 adds 50; lowering it back to 100
                // removes 50.
                GC.RemoveMemoryPressure(memoryPressure - value);
            } else if (memoryPressure < value) {
                GC.AddMemoryPressure(value - memoryPressure);
            }
            memoryPressure = value;
        }
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing) {
            _dtor();
        } else {
            _finalizer();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    public unsafe Direct3D9Handle()
    {
        // Starts with no pointer and nothing reported to the GC.
        Direct3D9Pointer = null;
        memoryPressure = 0;
    }

    public unsafe IDirect3D9* GetDirect3D9Pointer()
    {
        return Direct3D9Pointer;
    }

    public static unsafe IDirect3D9* op_MemberSelection(Direct3D9Handle sptr)
    {
        return sptr.Direct3D9Pointer;
    }
}

internal class PresentParametersHandle : IDisposable
{
    protected unsafe _D3DPRESENT_PARAMETERS_* PresentParametersPointer;
    protected long memoryPressure;
    private unsafe void _dtor() {
        // Releases all registered pressure before resetPtr(null) frees the held parameters block.
        if (0 < memoryPressure) {
            GC.RemoveMemoryPressure(memoryPressure);
        } else if (memoryPressure < 0) {
            GC.AddMemoryPressure(-memoryPressure);
        }
        memoryPressure = 0;
        ((OwnedPresentParametersHandle)this).resetPtr(null);
    }

    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", 
        Justification="Optimization false positive")]
    private unsafe void _finalizer()
    {
        if (0 < memoryPressure)
            GC.RemoveMemoryPressure(memoryPressure);
        else if (memoryPressure < 0)
            GC.AddMemoryPressure(-memoryPressure);
        memoryPressure = 0;

        ((OwnedPresentParametersHandle)this).resetPtr(null);
    }

    public unsafe void reset() {
        if (0 < memoryPressure) {
            GC.RemoveMemoryPressure(memoryPressure);
        } else if (memoryPressure < 0) {
            GC.AddMemoryPressure(-memoryPressure);
        }
        memoryPressure = 0;
        ((OwnedPresentParametersHandle)this).resetPtr(null);
    }

    public unsafe void reset(_D3DPRESENT_PARAMETERS_* p) {
        // A non-null p counts as 56. For example, reset(p) on an empty handle adds 56, and a later
        // reset(null) removes the same 56.
        long size = p != null ? 56 : 0;
        if (size < memoryPressure) {
            GC.RemoveMemoryPressure(memoryPressure - size);
        } else if (memoryPressure < size) {
            GC.AddMemoryPressure(size - memoryPressure);
        }
        memoryPressure = size;
        ((OwnedPresentParametersHandle)this).resetPtr(p);
    }

    public unsafe void reset(_D3DPRESENT_PARAMETERS_* p, long memoryPressure) {
        // Reports only the change; for example, going from 56 to 56 makes no GC call.
        if (memoryPressure < this.memoryPressure) {
            GC.RemoveMemoryPressure(this.memoryPressure - memoryPressure);
        } else if (this.memoryPressure < memoryPressure) {
            GC.AddMemoryPressure(memoryPressure - this.memoryPressure);
        }
        this.memoryPressure = memoryPressure;
        ((OwnedPresentParametersHandle)this).resetPtr(p);
    }

    public long MemoryPressure {
        get {
            return memoryPressure;
        }
        set {
            if (value < memoryPressure) {
                GC.RemoveMemoryPressure(memoryPressure - value);
            } else if (memoryPressure < value) {
                GC.AddMemoryPressure(value - memoryPressure);
            }
            memoryPressure = value;
        }
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing) {
            _dtor();
        } else {
            _finalizer();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    public unsafe PresentParametersHandle(_D3DPRESENT_PARAMETERS_* p)
    {
        // Follows the same order as NativeEgHandle's constructor: the fields are cleared so _dtor
        // has nothing to undo, then p is adopted without reporting any pressure.
        this.PresentParametersPointer = null;
        this.memoryPressure = 0;
        this._dtor();
        ((OwnedPresentParametersHandle)this).resetPtr(p);
    }

    public unsafe _D3DPRESENT_PARAMETERS_* GetPresentParametersPointer()
    {
        return PresentParametersPointer;
    }

    public static unsafe _D3DPRESENT_PARAMETERS_* op_MemberSelection(PresentParametersHandle sptr)
    {
        return sptr.PresentParametersPointer;
    }

    /// <summary>
    /// Lets the handle be passed where a raw pointer is expected. Ownership stays with the handle,
    /// so the pointer must not be freed by the receiver.
    /// </summary>
    public static unsafe implicit operator _D3DPRESENT_PARAMETERS_*(PresentParametersHandle sptr)
    {
        return sptr.PresentParametersPointer;
    }
}

internal class OwnedPresentParametersHandle : PresentParametersHandle
{
    public unsafe void resetPtr(_D3DPRESENT_PARAMETERS_* p)
    {
        // The old pointer is passed to Module1.@delete without a null check, and then p is stored.
        // A pointer placed here is released by the next resetPtr, reset or Dispose.
        Module1.@delete(this.PresentParametersPointer);
        this.PresentParametersPointer = p;
    }

    public unsafe OwnedPresentParametersHandle(_D3DPRESENT_PARAMETERS_* p) : base(p)
    {

    }
}

internal class Direct3DDeviceHandle : IDisposable
{
    protected unsafe IDirect3DDevice9* DevicePointer;
    protected long memoryPressure;
    private unsafe void _dtor() {
        if (0 < memoryPressure) {
            GC.RemoveMemoryPressure(memoryPressure);
        } else if (memoryPressure < 0) {
            GC.AddMemoryPressure(-memoryPressure);
        }
        memoryPressure = 0;
        ((OwnedDirect3DDeviceHandle)this).resetPtr(null);
    }

    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", 
        Justification="Optimization false positive")]
    private unsafe void _finalizer()
    {
        if (0 < memoryPressure)
            GC.RemoveMemoryPressure(memoryPressure);
        else if (memoryPressure < 0)
            GC.AddMemoryPressure(-memoryPressure);
        memoryPressure = 0;

        ((OwnedDirect3DDeviceHandle)this).resetPtr(null);
    }

    public unsafe void reset() {
        if (0 < memoryPressure) {
            GC.RemoveMemoryPressure(memoryPressure);
        } else if (memoryPressure < 0) {
            GC.AddMemoryPressure(-memoryPressure);
        }
        memoryPressure = 0;
        ((OwnedDirect3DDeviceHandle)this).resetPtr(null);
    }

    public unsafe void reset(IDirect3DDevice9* p) {
        // Like Direct3D9Handle.reset(p), this brings the count to 0 whatever p is, so adopting a
        // device registers no pressure.
        if (0 < memoryPressure) {
            GC.RemoveMemoryPressure(memoryPressure);
        } else if (memoryPressure < 0) {
            GC.AddMemoryPressure(-memoryPressure);
        }
        memoryPressure = 0;
        ((OwnedDirect3DDeviceHandle)this).resetPtr(p);
    }

    public unsafe void reset(IDirect3DDevice9* p, long memoryPressure) {
        // Example: a stored 0 replaced with 1000 adds 1000; replacing it later with 400 removes
        // 600.
        if (memoryPressure < this.memoryPressure) {
            GC.RemoveMemoryPressure(this.memoryPressure - memoryPressure);
        } else if (this.memoryPressure < memoryPressure) {
            GC.AddMemoryPressure(memoryPressure - this.memoryPressure);
        }
        this.memoryPressure = memoryPressure;
        ((OwnedDirect3DDeviceHandle)this).resetPtr(p);
    }

    public unsafe IDirect3DDevice9* GetDevicePointer()
    {
        return DevicePointer;
    }

    /// <summary>
    /// Gives a raw device pointer for native calls. The handle keeps ownership.
    /// </summary>
    public static unsafe implicit operator IDirect3DDevice9*(Direct3DDeviceHandle sptr)
    {
        return sptr.DevicePointer;
    }

    public long MemoryPressure {
        get {
            return memoryPressure;
        }
        set {
            // Example: setting 0 on a handle reporting 300 removes 300 without touching the device
            // pointer.
            if (value < memoryPressure) {
                GC.RemoveMemoryPressure(memoryPressure - value);
            } else if (memoryPressure < value) {
                GC.AddMemoryPressure(value - memoryPressure);
            }
            memoryPressure = value;
        }
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing) {
            // Explicit disposal releases the device through resetPtr(null) after clearing its
            // pressure.
            _dtor();
        } else {
            _finalizer();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    public unsafe Direct3DDeviceHandle()
    {
        DevicePointer = null;
        memoryPressure = 0;
    }

    public static unsafe IDirect3DDevice9* op_MemberSelection(Direct3DDeviceHandle sptr)
    {
        return sptr.DevicePointer;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe implicit operator bool(Direct3DDeviceHandle sptr)
    {
        // True while a device pointer is held, so the handle can be tested directly in a
        // condition.
        return ((IntPtr)sptr.DevicePointer != IntPtr.Zero) ? true : false;
    }
}

internal class Direct3DCapsHandle : IDisposable
{
    protected unsafe _D3DCAPS9* CapsPointer;
    protected long memoryPressure;
    private unsafe void _dtor() {
        // Clears the registered pressure first and then frees the caps block through
        // resetPtr(null).
        if (0 < memoryPressure) {
            GC.RemoveMemoryPressure(memoryPressure);
        } else if (memoryPressure < 0) {
            GC.AddMemoryPressure(-memoryPressure);
        }
        memoryPressure = 0;
        ((OwnedDirect3DCapsHandle)this).resetPtr(null);
    }

    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", 
        Justification="Optimization false positive")]
    private unsafe void _finalizer()
    {
        if (0 < memoryPressure)
            GC.RemoveMemoryPressure(memoryPressure);
        else if (memoryPressure < 0)
            GC.AddMemoryPressure(-memoryPressure);
        memoryPressure = 0;

        ((OwnedDirect3DCapsHandle)this).resetPtr(null);
    }

    public unsafe void reset() {
        if (0 < memoryPressure) {
            GC.RemoveMemoryPressure(memoryPressure);
        } else if (memoryPressure < 0) {
            GC.AddMemoryPressure(-memoryPressure);
        }
        memoryPressure = 0;
        ((OwnedDirect3DCapsHandle)this).resetPtr(null);
    }

    public unsafe void reset(_D3DCAPS9* p) {
        // A non-null p counts as 304. Replacing one caps pointer with another keeps the count at
        // 304, so no GC call is made.
        long size = p != null ? 304 : 0;
        if (size < memoryPressure) {
            GC.RemoveMemoryPressure(memoryPressure - size);
        } else if (memoryPressure < size) {
            GC.AddMemoryPressure(size - memoryPressure);
        }
        memoryPressure = size;
        ((OwnedDirect3DCapsHandle)this).resetPtr(p);
    }

    public unsafe void reset(_D3DCAPS9* p, long memoryPressure) {
        // Example: a stored 304 replaced with 0 removes all 304 while still adopting p.
        if (memoryPressure < this.memoryPressure) {
            GC.RemoveMemoryPressure(this.memoryPressure - memoryPressure);
        } else if (this.memoryPressure < memoryPressure) {
            GC.AddMemoryPressure(memoryPressure - this.memoryPressure);
        }
        this.memoryPressure = memoryPressure;
        ((OwnedDirect3DCapsHandle)this).resetPtr(p);
    }

    public unsafe _D3DCAPS9* GetCapsPointer()
    {
        return CapsPointer;
    }

    public static unsafe _D3DCAPS9* op_MemberSelection(Direct3DCapsHandle sptr)
    {
        return sptr.CapsPointer;
    }

    public long MemoryPressure {
        get {
            return memoryPressure;
        }
        set {
            // Both GC calls receive a positive difference; equal values skip them.
            if (value < memoryPressure) {
                GC.RemoveMemoryPressure(memoryPressure - value);
            } else if (memoryPressure < value) {
                GC.AddMemoryPressure(value - memoryPressure);
            }
            memoryPressure = value;
        }
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if (disposing) {
            _dtor();
        } else {
            _finalizer();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    public unsafe Direct3DCapsHandle(_D3DCAPS9* p)
    {
        // The fields are cleared so _dtor has nothing to undo and resetPtr sees no old pointer. p
        // is then adopted with memoryPressure still 0.
        this.CapsPointer = null;
        memoryPressure = 0;
        this._dtor();
        ((OwnedDirect3DCapsHandle)this).resetPtr(p);
    }

    /// <summary>
    /// Returns the stored caps pointer; the memory still belongs to the handle.
    /// </summary>
    public static unsafe implicit operator _D3DCAPS9*(Direct3DCapsHandle sptr)
    {
        return sptr.CapsPointer;
    }
}

internal class OwnedDirect3DCapsHandle : Direct3DCapsHandle
{
    public unsafe void resetPtr(_D3DCAPS9* p)
    {
        // Passes the previous caps pointer to Module1.@delete before storing p, so each
        // replacement releases the block held until then.
        Module1.@delete(this.CapsPointer);
        this.CapsPointer = p;
    }

    public unsafe OwnedDirect3DCapsHandle(_D3DCAPS9* p) : base(p)
    {

    }
}
