using System;
using System.Runtime.InteropServices;

/// <summary>
/// Pairs a shader pointer with an amount reported to the GC as memory pressure, so the reported
/// total follows the native object's lifetime.
/// </summary>
internal class PixelShaderHandle : System.IDisposable
{
    protected unsafe IDirect3DPixelShader9* ShaderPointer;

    protected long memoryPressure;

    /// <summary>
    /// Any recorded pressure is undone in either direction, positive by removing it and negative by
    /// adding it back, so the GC total returns to where it was before this handle.
    /// </summary>
    private unsafe void ReleaseOnDispose()
    {
        long memPressure = memoryPressure;
        if(0 < memPressure)
        {
            GC.RemoveMemoryPressure(memPressure);
        }
        else if (memPressure < 0)
        {
            GC.AddMemoryPressure(-memPressure);
        }
        memoryPressure = 0;

        ((WipeResource)this).resetPtr(null);
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Optimization false positive")]
    private unsafe void ReleaseOnFinalize()
    {
        long memPressure = memoryPressure;
        if (0 < memPressure)
        {
            GC.RemoveMemoryPressure(memPressure);
        }
        else if (memPressure < 0)
        {
            GC.AddMemoryPressure(-memPressure);
        }
        memoryPressure = 0;

        ((WipeResource)this).resetPtr(null);
    }

    /// <summary>
    /// Set this ptr to null and release any memory pressure associated with the control.
    /// </summary>
    public unsafe void reset() 
    {
        long memPressure = memoryPressure;
        if(0 < memPressure)
        {
            GC.RemoveMemoryPressure(memPressure);
        }
        else if (memPressure < 0)
        {
            GC.AddMemoryPressure(-memPressure);
        }
        memoryPressure = 0;

        ((WipeResource)this).resetPtr(null);
    }

    /// <summary>
    /// Release the existing ptr and set a new one using the provided <c>IDirect3DPixelShader9*</c>.
    /// </summary>
    /// <param name="p"> The new ptr. </param>
    public unsafe void reset(IDirect3DPixelShader9* p)
    {
        long memPressure = memoryPressure;
        if(0 < memPressure)
        {
            GC.RemoveMemoryPressure(memPressure);
        }
        else if (memPressure < 0)
        {
            GC.AddMemoryPressure(-memPressure);
        }
        memoryPressure = 0;

        ((WipeResource)this).resetPtr(p);
    }

    /// <summary>
    /// Release the existing ptr and set a new one using the provided <c>IDirect3DPixelShader9*</c>. 
    /// The memory pressure is also updated.
    /// </summary>
    /// <param name="p"> The new ptr. </param>
    /// <param name="memoryPressure"> The new amount of memory pressure associated with this ptr. </param>
    public unsafe void reset(IDirect3DPixelShader9* p, long memoryPressure)
    {
        // Only the difference is reported; for example going from 100 to 40 removes 60 rather than
        // removing 100 and adding 40.
        long oldmempressure = this.memoryPressure;
        if(memoryPressure < oldmempressure)
        {
            GC.RemoveMemoryPressure(oldmempressure - memoryPressure);
        }
        else if(oldmempressure < memoryPressure)
        {
            GC.AddMemoryPressure(memoryPressure - oldmempressure);
        }
        this.memoryPressure = memoryPressure;

        ((WipeResource)this).resetPtr(p);
    }

    /// <summary>
    /// The amount of memory pressure associated with this ptr.
    /// </summary>
    public long MemoryPressure
    {
        get
        {
            return memoryPressure;
        }
        set
        {
            // Pressure follows the same difference rule as reset, so setting the same value makes
            // no GC call.
            long oldmempressure = memoryPressure;
            if(value < oldmempressure)
            {
                GC.RemoveMemoryPressure(oldmempressure - value);
            }
            else if(oldmempressure < value)
            {
                GC.AddMemoryPressure(value - oldmempressure);
            }
            memoryPressure = value;
        }
    }

    /// <summary>
    /// True comes from Dispose and false from a finalizer path; both branches currently release the
    /// same way.
    /// </summary>
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
        if(disposing)
        {
            this.ReleaseOnDispose();
        }
        else
        {
            this.ReleaseOnFinalize();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Default constructor.
    /// </summary>
    public unsafe PixelShaderHandle()
    {
        ShaderPointer = null;
        memoryPressure = 0;
    }

    /// <summary>
    /// Obtains the internal pointer.
    /// </summary>
    /// <returns> The internal pointer. </returns>
    public unsafe IDirect3DPixelShader9* GetPointer()
    {
        return ShaderPointer;
    }

    /// <summary>
    /// A null handle makes this throw NullReferenceException rather than returning a null pointer.
    /// </summary>
    public static unsafe implicit operator IDirect3DPixelShader9*(PixelShaderHandle sptr)
    {
        return sptr.ShaderPointer;
    }
}
