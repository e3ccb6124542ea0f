using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// Manager class for a smart pointer to a native IDirect3DTexture9
// To be used to wrap a DirectX native object
// whose lifetime is to be managed automatically
// This class has the same semantics as the auto_ptr<T> smart pointer
// from the C++ Standard Library,with the exception that this class
// hooks the object destruction to the Dispose pattern.
partial class TexturePointer : System.IDisposable
{
    protected unsafe global::IDirect3DTexture9* TexturePtr;
    protected long memoryPressure;

    public unsafe TexturePointer()
    {
        TexturePtr = null;
        memoryPressure = 0;
    }

    protected virtual unsafe void Dispose(bool disposing)
    {
        if (disposing)
        {
            // We're disposing a perfectly good object.
            // Release the native object, if necessary.
            long oldMemoryPressure = this.memoryPressure;
            // Any recorded pressure is reported back to the GC, with the sign deciding whether to
            // remove or add, so the GC's total stays balanced with what this object reported.
            if (0 < oldMemoryPressure)
                GC.RemoveMemoryPressure(oldMemoryPressure);
            else if (oldMemoryPressure < 0)
                GC.AddMemoryPressure(-oldMemoryPressure);
            this.memoryPressure = 0;
            resetPtr(null);
        }
        else
        {
            // We're finalizing a bad object that didn't release its resources
            // when it was shutting down.
            // The only thing to do is to release the native object.
            long oldMemoryPressure = this.memoryPressure;
            if (0 < oldMemoryPressure)
                GC.RemoveMemoryPressure(oldMemoryPressure);
            else if (oldMemoryPressure < 0)
                GC.AddMemoryPressure(-oldMemoryPressure);
            this.memoryPressure = 0;
            resetPtr(null);
        }
    }
    public void Dispose()
    {
        Dispose(true);
        // Dispose has already released the pointer and balanced the pressure, so finalization
        // would only repeat that work.
        GC.SuppressFinalize(this);
    }

    public unsafe void reset()
    {
        long oldMemoryPressure = this.memoryPressure;
        if (0 < oldMemoryPressure)
            GC.RemoveMemoryPressure(oldMemoryPressure);
        else if (oldMemoryPressure < 0)
            GC.AddMemoryPressure(-oldMemoryPressure);
        this.memoryPressure = 0;
        resetPtr(null);
    }

    /// Inject an unbracketed pointer into the managed object.
    public unsafe void reset(IDirect3DTexture9* p)
    {
        long oldMemoryPressure = this.memoryPressure;
        if (0 < oldMemoryPressure)
            GC.RemoveMemoryPressure(oldMemoryPressure);
        else if (oldMemoryPressure < 0)
            GC.AddMemoryPressure(-oldMemoryPressure);
        this.memoryPressure = 0;
        resetPtr(p);
    }

    /// Inject an unbracketed pointer into the managed object.
    public unsafe void reset(IDirect3DTexture9* p, long memoryPressure)
    {
        long oldMemoryPressure = this.memoryPressure;
        // Only the difference between the old and new pressure is reported. For example, going
        // from 4 MB to 6 MB adds 2 MB rather than removing 4 and adding 6.
        if (memoryPressure < oldMemoryPressure)
            GC.RemoveMemoryPressure(oldMemoryPressure - memoryPressure);
        else if (oldMemoryPressure < memoryPressure)
            GC.AddMemoryPressure(memoryPressure - oldMemoryPressure);
        this.memoryPressure = memoryPressure;
        resetPtr(p);
    }

    // Return the bracketed pointer from the managed object.
    public unsafe IDirect3DTexture9* GetPointer()
    {
        return TexturePtr;
    }

    // Release the texture held, if any, and keep the new one.
    public unsafe void resetPtr(IDirect3DTexture9* p)
    {
        if (TexturePtr != null)
            Marshal.Release(new IntPtr(TexturePtr));
        TexturePtr = p;
    }

    public long MemoryPressure
    {
        get
        {
            return this.memoryPressure;
        }
        set
        {
            long oldMemoryPressure = this.memoryPressure;
            if (value < oldMemoryPressure)
                GC.RemoveMemoryPressure(oldMemoryPressure - value);
            else if (oldMemoryPressure < value)
                GC.AddMemoryPressure(value - oldMemoryPressure);
            this.memoryPressure = value;
        }
    }

    /// <summary>
    /// These conversions dereference the wrapper, so a null wrapper throws rather than yielding a
    /// null pointer.
    /// </summary>
    public static unsafe implicit operator IDirect3DTexture9*(TexturePointer sptr)
    {
        return sptr.TexturePtr;
    }

    [SpecialName] public static unsafe IDirect3DTexture9* op_MemberSelection(TexturePointer sptr)
    {
        return sptr.TexturePtr;
    }

    /// <summary>
    /// True only while a native texture is held.
    /// </summary>
    public static unsafe implicit operator bool(TexturePointer sptr)
    {
        return (sptr.TexturePtr != null);
    }
}
