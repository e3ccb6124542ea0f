/*
 * Five classes each hold one raw native pointer (filter, moniker, bind context, media type or
 * filter graph) together with a byte count reported to the garbage collector as memory pressure.
 * Every reset overload first adjusts MemoryPressure and then hands the new pointer to resetPtr on
 * a derived type reached by casting this. Each instance must therefore really be that derived
 * type, or the cast throws InvalidCastException. Dispose(true) and Dispose(false) both end by
 * dropping the pressure to zero and resetting the pointer to null. For media types, the owning
 * subclass frees the old object before it stores the new one.
 */
#define CODE_ANALYSIS

using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using ObjIdl;

internal unsafe class BaseFilterPointer : IDisposable
{
    /// <summary>
    /// Raw pointer held by the wrapper; null means empty, which is what the bool conversion tests.
    /// </summary>
    protected IBaseFilter* Pointer;
    /// <summary>
    /// Bytes currently reported through GC.AddMemoryPressure; after construction only the
    /// MemoryPressure setter should change it, so that additions and removals stay balanced.
    /// </summary>
    protected long memoryPressure;

    private void OnDispose()
    {
        MemoryPressure = 0L;
        ((ComPointerBase)this).resetPtr(null);
    }

    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Optimization false positive")]
    private void OnFinalize()
    {
        MemoryPressure = 0L;
        ((ComPointerBase)this).resetPtr(null);
    }

    /// <summary>
    /// Clears the wrapper by routing null through resetPtr, after the reported pressure has already
    /// been returned to zero.
    /// </summary>
    public void reset()
    {
        MemoryPressure = 0L;
        ((ComPointerBase)this).resetPtr(null);
    }

    public void reset(IBaseFilter* p)
    {
        MemoryPressure = 0L;
        ((ComPointerBase)this).resetPtr(p);
    }

    /// <summary>
    /// Sets the reported pressure to the given amount before storing p; for example, reset(p, 500)
    /// on a wrapper reporting 200 adds 300.
    /// </summary>
    public void reset(IBaseFilter* p, long memoryPressure)
    {
        MemoryPressure = memoryPressure;
        ((ComPointerBase)this).resetPtr(p);
    }

    public IBaseFilter* GetPointer()
    {
        return Pointer;
    }

    /// <summary>
    /// Hands out the raw pointer without changing what the wrapper holds; a null wrapper throws
    /// NullReferenceException here.
    /// </summary>
    public static implicit operator IBaseFilter*(BaseFilterPointer sptr)
    {
        return sptr.Pointer;
    }

    /// <summary>
    /// True when a pointer is held; a null wrapper throws rather than converting to false.
    /// </summary>
    public static implicit operator bool(BaseFilterPointer sptr)
    {
        return sptr.Pointer != null;
    }

    public long MemoryPressure
    {
        get { return memoryPressure; }
        set
        {
            long current = memoryPressure;
            // Only the difference is reported, so the running total always equals value: going
            // from 72 to 0 removes 72, going from 0 to 100 adds 100, and an equal value makes no
            // GC call. This also keeps each argument strictly positive, which the GC pressure
            // methods require.
            if (value < current)
            {
                GC.RemoveMemoryPressure(current - value);
            }
            else if (current < value)
            {
                GC.AddMemoryPressure(value - current);
            }
            // Stored after the GC call, so if that call throws, the field still matches what was
            // actually reported.
            memoryPressure = value;
        }
    }

    /// <summary>
    /// Both branches drop the pressure to zero and reset the pointer to null; disposing only
    /// selects which private helper runs.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            OnDispose();
        }
        else
        {
            OnFinalize();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    public BaseFilterPointer()
    {
        Pointer = null;
        memoryPressure = 0L;
    }
}

internal unsafe class MonikerPointer : IDisposable
{
    protected IMoniker* Pointer;
    protected long memoryPressure;

    private void OnDispose()
    {
        MemoryPressure = 0L;
        ((MonikerPointerWrapper)this).resetPtr(null);
    }

    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Optimization false positive")]
    private void OnFinalize()
    {
        MemoryPressure = 0L;
        ((MonikerPointerWrapper)this).resetPtr(null);
    }

    public void reset()
    {
        MemoryPressure = 0L;
        ((MonikerPointerWrapper)this).resetPtr(null);
    }

    public void reset(IMoniker* p)
    {
        MemoryPressure = 0L;
        ((MonikerPointerWrapper)this).resetPtr(p);
    }

    public void reset(IMoniker* p, long memoryPressure)
    {
        MemoryPressure = memoryPressure;
        ((MonikerPointerWrapper)this).resetPtr(p);
    }

    public long MemoryPressure
    {
        get { return memoryPressure; }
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
            OnDispose();
        }
        else
        {
            OnFinalize();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Fields are cleared before reset(p), which casts this to MonikerPointerWrapper; a plain
    /// MonikerPointer fails at that cast, so the wrapper subclass is the type to construct. The
    /// pressure stays at 0.
    /// </summary>
    public MonikerPointer(IMoniker* p)
    {
        Pointer = null;
        memoryPressure = 0L;
        reset(p);
    }

    public IMoniker* GetPointer()
    {
        return Pointer;
    }

    /// <summary>
    /// Returns the held pointer for member access with no null check, so callers must test
    /// GetPointer first.
    /// </summary>
    [SpecialName]
    public static IMoniker* op_MemberSelection(MonikerPointer sptr)
    {
        return sptr.Pointer;
    }
}

internal unsafe partial class MonikerPointerWrapper : MonikerPointer
{
    /// <summary>
    /// Passes p straight to the base constructor, which stores it through resetPtr with zero
    /// pressure.
    /// </summary>
    public MonikerPointerWrapper(IMoniker* p) : base(p)
    {
    }
}

internal unsafe class BindContextPointer : IDisposable
{
    protected IBindCtx* Pointer;
    protected long memoryPressure;

    private void OnDispose()
    {
        MemoryPressure = 0L;
        ((BindContextOwner)this).resetPtr(null);
    }

    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Optimization false positive")]
    private void OnFinalize()
    {
        MemoryPressure = 0L;
        ((BindContextOwner)this).resetPtr(null);
    }

    public void reset()
    {
        MemoryPressure = 0L;
        ((BindContextOwner)this).resetPtr(null);
    }

    public void reset(IBindCtx* p)
    {
        MemoryPressure = 0L;
        ((BindContextOwner)this).resetPtr(p);
    }

    public void reset(IBindCtx* p, long memoryPressure)
    {
        MemoryPressure = memoryPressure;
        ((BindContextOwner)this).resetPtr(p);
    }

    public long MemoryPressure
    {
        get { return memoryPressure; }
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
            OnDispose();
        }
        else
        {
            OnFinalize();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    public BindContextPointer()
    {
        Pointer = null;
        memoryPressure = 0L;
    }

    public IBindCtx* GetPointer()
    {
        return Pointer;
    }

    public static implicit operator IBindCtx*(BindContextPointer sptr)
    {
        return sptr.Pointer;
    }
}

internal unsafe class MediaTypePointer : IDisposable
{
    protected CMediaType* Pointer;
    protected long memoryPressure;

    public MediaTypePointer()
    {
        Pointer = null;
        memoryPressure = 0L;
    }

    private void OnDispose()
    {
        MemoryPressure = 0L;
        ((MediaTypeOwner)this).resetPtr(null);
    }

    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Optimization false positive")]
    private void OnFinalize()
    {
        MemoryPressure = 0L;
        ((MediaTypeOwner)this).resetPtr(null);
    }

    public void reset()
    {
        MemoryPressure = 0L;
        ((MediaTypeOwner)this).resetPtr(null);
    }

    public void reset(CMediaType* p)
    {
        // A non-null media type is charged a fixed 72 bytes of pressure and null is charged
        // nothing, so clearing through this overload also removes the earlier charge.
        MemoryPressure = p != null ? 72L : 0L;
        ((MediaTypeOwner)this).resetPtr(p);
    }

    public void reset(CMediaType* p, long memoryPressure)
    {
        MemoryPressure = memoryPressure;
        ((MediaTypeOwner)this).resetPtr(p);
    }

    public long MemoryPressure
    {
        get { return memoryPressure; }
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
            OnDispose();
        }
        else
        {
            OnFinalize();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    public CMediaType* GetPointer()
    {
        return Pointer;
    }

    /// <summary>
    /// Returns the raw media type pointer; the MediaTypeOwner still holds it and frees it on the
    /// next reset or dispose.
    /// </summary>
    [SpecialName]
    public static CMediaType* op_PointerDereference(MediaTypePointer sptr)
    {
        return sptr.Pointer;
    }

    public static implicit operator bool(MediaTypePointer sptr)
    {
        return sptr.Pointer != null;
    }
}

/// <summary>
/// Owns the CMediaType it points at: replacing or clearing the pointer frees the previous object.
/// </summary>
internal unsafe class MediaTypeOwner : MediaTypePointer
{
    public void resetPtr(CMediaType* p)
    {
        // The old object is destroyed with DestroyMediaType and then deleted before p is stored.
        // Every pointer passed to reset must therefore be a separate allocation that nothing else
        // frees.
        CMediaType* current = Pointer;
        if (current != null)
        {
            Module1.DestroyMediaType(current);
            Module1.@delete(current);
        }
        Pointer = p;
    }
}

internal unsafe class FilterGraphPointer : IDisposable
{
    protected IFilterGraph2* Pointer;
    protected long memoryPressure;

    private void OnDispose()
    {
        MemoryPressure = 0L;
        ((FilterGraph2Owner)this).resetPtr(null);
    }

    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Optimization false positive")]
    private void OnFinalize()
    {
        MemoryPressure = 0L;
        ((FilterGraph2Owner)this).resetPtr(null);
    }

    public void reset()
    {
        MemoryPressure = 0L;
        ((FilterGraph2Owner)this).resetPtr(null);
    }

    public void reset(IFilterGraph2* p)
    {
        MemoryPressure = 0L;
        ((FilterGraph2Owner)this).resetPtr(p);
    }

    public void reset(IFilterGraph2* p, long memoryPressure)
    {
        MemoryPressure = memoryPressure;
        ((FilterGraph2Owner)this).resetPtr(p);
    }

    public IFilterGraph2* GetPointer()
    {
        return Pointer;
    }

    public static implicit operator IFilterGraph2*(FilterGraphPointer sptr)
    {
        return sptr.Pointer;
    }

    public long MemoryPressure
    {
        get { return memoryPressure; }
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
            OnDispose();
        }
        else
        {
            OnFinalize();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    public FilterGraphPointer()
    {
        Pointer = null;
        memoryPressure = 0L;
    }

    /// <summary>
    /// Returns the held graph pointer for member access with no null check.
    /// </summary>
    [SpecialName]
    public static IFilterGraph2* op_MemberSelection(FilterGraphPointer sptr)
    {
        return sptr.Pointer;
    }
}
