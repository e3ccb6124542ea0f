/*
 * Wraps native memory and handles used by text layout in disposable managed objects, so each
 * release runs from Dispose or, for most holders, from a finalizer. The marshalling helpers copy a
 * string into unmanaged memory, hand the caller a raw pointer, and free that memory when disposed;
 * marshal_context disposes whatever IDisposable objects sit in its clean-up list. Each
 * *PointerBase class owns one native pointer and reports a byte count to the GC as memory
 * pressure. It leaves the actual freeing to the resetPtr of its derived class, which releases the
 * old pointer before storing the new one. LayoutFont and LayoutSpanStyle build on these holders
 * and on CountedReference, while CharDataRange and GlyphDataRange are views over character or
 * glyph data they do not free.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Zaldaren.Enums;
using Zaldaren.Text.Platform;

namespace msclr.interop
{
    /// <summary>
    /// Common base for the marshalling nodes; it carries only the static _Needs_Context flag.
    /// </summary>
    internal class context_node_base
    {
        public context_node_base()
        {
        }

        /// <summary>
        /// A single static shared by every derived node type, so writing it affects all of them at
        /// once.
        /// </summary>
        public static bool _Needs_Context = true;
    }

    /// <summary>
    /// Owns the buffer in _ptr and frees it either on Dispose or from the finalizer; both paths end
    /// in FreeBuffer.
    /// </summary>
    internal unsafe class NativeBuffer : context_node_base, IDisposable
    {
        private sbyte* _ptr;

        private void FreeBuffer()
        {
            Module1.DeleteArray((void*)_ptr);
            // Keeps this object reachable until Module1.DeleteArray has returned, so the finalizer
            // cannot run on another thread while the buffer is still being released.
            GC.KeepAlive(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            FreeBuffer();
        }

        public void Dispose()
        {
            Dispose(true);
            // The buffer has just been released, so finalization is suppressed; otherwise the
            // finalizer would call FreeBuffer a second time.
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

        ~NativeBuffer()
        {
            Dispose(false);
        }
    }

    /// <summary>
    /// Copies a managed string into HGlobal memory as null-terminated UTF-16 and publishes the
    /// address through the caller's char* slot; the memory stays valid until this object is
    /// disposed or finalized.
    /// </summary>
    internal unsafe class UnmanagedUnicodeString : context_node_base, IDisposable
    {
        private IntPtr _ip;

        /// <summary>
        /// _to_object must point at writable char* storage, and the copy is made before that
        /// storage is written.
        /// </summary>
        public UnmanagedUnicodeString(char** _to_object, string _from_object)
        {
            // StringToHGlobalUni returns IntPtr.Zero for a null string, so a null source gives the
            // caller a null pointer. If the allocation throws, the caller's slot is left
            // unchanged.
            _ip = Marshal.StringToHGlobalUni(_from_object);
            *_to_object = (char*)_ip.ToPointer();
            GC.KeepAlive(this);
        }

        private void FreeString()
        {
            // Skips the free when nothing was allocated, which is the null-string case.
            if (_ip != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(_ip);
            }
            GC.KeepAlive(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            FreeString();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

        ~UnmanagedUnicodeString()
        {
            Dispose(false);
        }
    }

    /// <summary>
    /// Keeps marshalling nodes alive until the context is disposed, so the unmanaged memory they
    /// hand out stays valid for that long.
    /// </summary>
    internal class marshal_context : IDisposable
    {
        /// <summary>
        /// Entries that are not IDisposable, such as CleanUpMarker instances, stay in the list but
        /// are passed over by delete_objects.
        /// </summary>
        internal readonly LinkedList<object> _clean_up_list = new LinkedList<object>();

        public marshal_context()
        {
        }

        /// <summary>
        /// Disposes the entries from the first list node to the last; the list itself is left as it
        /// is.
        /// </summary>
        private void delete_objects()
        {
            foreach (object _user_data in _clean_up_list)
            {
                // Look for IDisposable objects in the clean-up list
                IDisposable _disp_obj = _user_data as IDisposable;
                if (_disp_obj != null)
                {
                    _disp_obj.Dispose();
                }
            }

            GC.KeepAlive(this);
        }

        /// <summary>
        /// Only explicit disposal walks the list. This class has no finalizer, so without Dispose
        /// each node falls back to its own finalizer.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                delete_objects();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Carries no data and is not IDisposable, so delete_objects passes over it.
        /// </summary>
        public class CleanUpMarker
        {
            public CleanUpMarker()
            {
            }
        }
    }

    /// <summary>
    /// Follows the same pattern as UnmanagedUnicodeString but allocates a BSTR, which must be
    /// released with Marshal.FreeBSTR; StringToBSTR yields IntPtr.Zero for a null string.
    /// </summary>
    internal unsafe class UnmanagedBstr : context_node_base, IDisposable
    {
        private IntPtr _ip;

        public UnmanagedBstr(char** _to_object, string from)
        {
            _ip = Marshal.StringToBSTR(from);
            *_to_object = (char*)_ip.ToPointer();
            GC.KeepAlive(this);
        }

        private void FreeString()
        {
            if (_ip != IntPtr.Zero)
            {
                Marshal.FreeBSTR(_ip);
            }
            GC.KeepAlive(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            FreeString();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

        ~UnmanagedBstr()
        {
            Dispose(false);
        }
    }
}

namespace msclr
{
    internal struct _detail_class
    {
        public static string _safe_true = dummy_struct.dummy_string;
        public static string _safe_false = null;

        public struct dummy_struct
        {
            public static readonly string dummy_string = "";
        }
    }
}

/// <summary>
/// Owns one tagXFORM pointer plus the memory pressure recorded for it. Freeing is done by
/// TransformPointer.resetPtr, reached by downcasting this, so every instance must actually be a
/// TransformPointer or the cast throws InvalidCastException.
/// </summary>
internal unsafe class TransformPointerBase : IDisposable
{
    protected tagXFORM* pointer;
    protected long memoryPressure;

    public TransformPointerBase(tagXFORM* p)
    {
        pointer = null;
        memoryPressure = 0L;
        // Set through the property, which sees no change from zero and so calls neither GC method.
        MemoryPressure = 0L;
        ((TransformPointer)this).resetPtr(p);
    }

    public void reset()
    {
        // Drops the recorded pressure to zero first; resetPtr then frees the held pointer and
        // stores null.
        MemoryPressure = 0L;
        ((TransformPointer)this).resetPtr(null);
    }

    /// <summary>
    /// Takes ownership of p and replaces the recorded pressure with the given value, adding or
    /// removing only the difference.
    /// </summary>
    public void reset(tagXFORM* p, long memoryPressure)
    {
        MemoryPressure = memoryPressure;
        ((TransformPointer)this).resetPtr(p);
    }

    public tagXFORM* GetPointer()
    {
        return pointer;
    }

    /// <summary>
    /// Gives pointer-dereference access to the raw pointer; ownership stays with this holder.
    /// </summary>
    [SpecialName]
    public static tagXFORM* op_PointerDereference(TransformPointerBase sptr)
    {
        return sptr.pointer;
    }

    /// <summary>
    /// The setter reports only the change to the GC. For example, going from 100 to 40 calls
    /// RemoveMemoryPressure(60), going from 40 to 100 calls AddMemoryPressure(60), and an equal
    /// value calls neither.
    /// </summary>
    public long MemoryPressure
    {
        get
        {
            return memoryPressure;
        }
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

    /// <summary>
    /// Runs from both Dispose and the finalizer, so the pressure is removed and the pointer freed
    /// even if the owner never calls Dispose.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        MemoryPressure = 0L;
        ((TransformPointer)this).resetPtr(null);
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
    }

    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Optimization false positive")]
    ~TransformPointerBase()
    {
        Dispose(false);
    }
}

/// <summary>
/// Supplies the release step that TransformPointerBase reaches through its downcasts.
/// </summary>
internal unsafe class TransformPointer : TransformPointerBase
{
    public TransformPointer(tagXFORM* p) : base(p)
    {
    }

    /// <summary>
    /// Deletes the currently held pointer before storing p, so p must not be the pointer already
    /// held.
    /// </summary>
    public void resetPtr(tagXFORM* p)
    {
        Module1.delete((void*)pointer, 24ul);
        pointer = p;
    }
}

namespace Zaldaren.Text.Platform
{
    internal unsafe partial class TransformScopeBase : IDisposable
    {
        private global::HDC__* hdc;
        /// <summary>
        /// The transform saved for this scope; Dispose writes it back to hdc and only then frees
        /// it.
        /// </summary>
        private readonly global::TransformPointer original;

        private void RestoreTransform()
        {
            global::Module1.SetWorldTransform(hdc, original.GetPointer());
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The returned pointer is still owned by original and is valid only until this scope is
        /// disposed.
        /// </summary>
        protected global::tagXFORM* OriginalTransform()
        {
            global::tagXFORM* transform = original.GetPointer();
            GC.KeepAlive(this);
            return transform;
        }

        protected void SetTransform(global::tagXFORM* newTransform)
        {
            global::Module1.SetWorldTransform(hdc, newTransform);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The restore must come before the free, because RestoreTransform reads original's
        /// pointer. The finally block frees original even if the restore throws.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    RestoreTransform();
                }
                finally
                {
                    ((IDisposable)original).Dispose();
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// Borrows the device context of a Graphics object. Graphics.GetHdc keeps it locked until
    /// ReleaseHdc is called, so this wrapper must be disposed before the Graphics is used for
    /// drawing again.
    /// </summary>
    internal unsafe class GraphicsDC : IDisposable
    {
        private Graphics graphics;
        private global::HDC__* hdc;

        public GraphicsDC(Graphics graphics)
        {
            this.graphics = graphics;
            IntPtr handle = graphics.GetHdc();
            hdc = (global::HDC__*)handle.ToPointer();
        }

        private void ReleaseHdc()
        {
            graphics.ReleaseHdc();
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Exposes the handle obtained in the constructor; it is invalid once Dispose has released
        /// it.
        /// </summary>
        [SpecialName]
        public global::HDC__* op_Implicit()
        {
            return hdc;
        }

        /// <summary>
        /// This class has no finalizer, so the handle is released only by an explicit Dispose.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ReleaseHdc();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// Wraps a T that is reference counted and releases it through the base class's Dispose.
    /// </summary>
    internal class CountedReference<T> : CountedReferenceBase<T>, IDisposable where T : class, IReferenceCounted
    {
        public CountedReference()
        {
        }

        public CountedReference(T value) : base(value)
        {
        }

        /// <summary>
        /// Reset with other's object, so both wrappers then refer to the same instance. If Reset
        /// throws, this wrapper is disposed before the exception is rethrown.
        /// </summary>
        public CountedReference(CountedReference<T> other)
        {
            try
            {
                Reset(other.Get());
            }
            catch
            {
                ((IDisposable)this).Dispose();
                throw;
            }
        }

        /// <summary>
        /// Assigning replaces the held value through Reset and returns this, so assignments can be
        /// chained.
        /// </summary>
        [SpecialName]
        public CountedReference<T> op_Assign(T newValue)
        {
            Reset(newValue);
            return this;
        }

        [SpecialName]
        public static T op_MemberSelection(CountedReference<T> reference)
        {
            return reference.Get();
        }

        /// <summary>
        /// Returns the held object directly, without going through Reset.
        /// </summary>
        public static implicit operator T(CountedReference<T> reference)
        {
            return reference.Get();
        }

        /// <summary>
        /// Only the disposing path releases anything, since no finalizer is declared here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                base.Dispose();
            }
        }

        public sealed override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}

/// <summary>
/// Uses the same ownership and pressure scheme as TransformPointerBase, for a tagLOGFONTW, with
/// LogFontPointer supplying resetPtr; it also converts implicitly to the raw pointer.
/// </summary>
internal unsafe class LogFontPointerBase : IDisposable
{
    protected tagLOGFONTW* pointer;
    protected long memoryPressure;

    /// <summary>
    /// Must be built as a LogFontPointer, since the downcast that stores p would otherwise throw.
    /// </summary>
    public LogFontPointerBase(tagLOGFONTW* p)
    {
        pointer = null;
        memoryPressure = 0L;
        MemoryPressure = 0L;
        ((LogFontPointer)this).resetPtr(p);
    }

    public void reset()
    {
        MemoryPressure = 0L;
        ((LogFontPointer)this).resetPtr(null);
    }

    public void reset(tagLOGFONTW* p, long memoryPressure)
    {
        MemoryPressure = memoryPressure;
        ((LogFontPointer)this).resetPtr(p);
    }

    public tagLOGFONTW* GetPointer()
    {
        return pointer;
    }

    [SpecialName]
    public static tagLOGFONTW* op_MemberSelection(LogFontPointerBase sptr)
    {
        return sptr.pointer;
    }

    public static implicit operator tagLOGFONTW*(LogFontPointerBase sptr)
    {
        return sptr.pointer;
    }

    /// <summary>
    /// Reports only the change to the GC: raising the value from 0 to 92 adds 92, and dropping it
    /// back to 0 removes 92.
    /// </summary>
    public long MemoryPressure
    {
        get
        {
            return memoryPressure;
        }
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
        MemoryPressure = 0L;
        ((LogFontPointer)this).resetPtr(null);
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
    }

    [SpecialName]
    public static tagLOGFONTW* op_PointerDereference(LogFontPointerBase sptr)
    {
        return sptr.pointer;
    }

    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Optimization false positive")]
    ~LogFontPointerBase()
    {
        Dispose(false);
    }
}

internal unsafe class LogFontPointer : LogFontPointerBase
{
    public LogFontPointer(tagLOGFONTW* p) : base(p)
    {
    }

    /// <summary>
    /// Deletes the held pointer before storing p.
    /// </summary>
    public void resetPtr(tagLOGFONTW* p)
    {
        Module1.delete((void*)pointer, 92ul);
        pointer = p;
    }
}

/// <summary>
/// Holds the script cache pointer used by LayoutFont.Cache, with the same pressure tracking as the
/// other holders.
/// </summary>
internal unsafe class ScriptCachePointerBase : IDisposable
{
    protected Zaldaren.Text.Platform.ScriptCache* pointer;
    protected long memoryPressure;

    public ScriptCachePointerBase(Zaldaren.Text.Platform.ScriptCache* p)
    {
        pointer = null;
        memoryPressure = 0L;
        MemoryPressure = 0L;
        ((ScriptCachePointer)this).resetPtr(p);
    }

    public void reset()
    {
        MemoryPressure = 0L;
        ((ScriptCachePointer)this).resetPtr(null);
    }

    public void reset(Zaldaren.Text.Platform.ScriptCache* p, long memoryPressure)
    {
        MemoryPressure = memoryPressure;
        ((ScriptCachePointer)this).resetPtr(p);
    }

    public Zaldaren.Text.Platform.ScriptCache* GetPointer()
    {
        return pointer;
    }

    [SpecialName]
    public static Zaldaren.Text.Platform.ScriptCache* op_PointerDereference(ScriptCachePointerBase sptr)
    {
        return sptr.pointer;
    }

    public long MemoryPressure
    {
        get
        {
            return memoryPressure;
        }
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
        MemoryPressure = 0L;
        ((ScriptCachePointer)this).resetPtr(null);
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
    }

    ~ScriptCachePointerBase()
    {
        Dispose(false);
    }
}

internal unsafe class ScriptCachePointer : ScriptCachePointerBase
{
    public ScriptCachePointer(Zaldaren.Text.Platform.ScriptCache* p) : base(p)
    {
    }

    /// <summary>
    /// Unlike the other resetPtr methods, this one acts only when a cache is held: the old pointer
    /// goes to Module1.ScriptFreeCache and is then deleted, and a null pointer is simply replaced.
    /// </summary>
    public void resetPtr(Zaldaren.Text.Platform.ScriptCache* p)
    {
        Zaldaren.Text.Platform.ScriptCache* current = pointer;
        if (current != null)
        {
            Module1.ScriptFreeCache((void**)current);
            Module1.delete((void*)current, 8ul);
        }
        pointer = p;
    }
}

/// <summary>
/// Starts empty, because its constructor never calls resetPtr; a pointer is supplied later through
/// reset(p, memoryPressure).
/// </summary>
internal unsafe class ScriptFontPropertiesBase : IDisposable
{
    protected SCRIPT_FONTPROPERTIES* pointer;
    protected long memoryPressure;

    public ScriptFontPropertiesBase()
    {
        pointer = null;
        memoryPressure = 0L;
    }

    public void reset()
    {
        MemoryPressure = 0L;
        ((ScriptFontProperties)this).resetPtr(null);
    }

    public void reset(SCRIPT_FONTPROPERTIES* p, long memoryPressure)
    {
        MemoryPressure = memoryPressure;
        ((ScriptFontProperties)this).resetPtr(p);
    }

    public SCRIPT_FONTPROPERTIES* GetPointer()
    {
        return pointer;
    }

    public static implicit operator SCRIPT_FONTPROPERTIES*(ScriptFontPropertiesBase sptr)
    {
        return sptr.pointer;
    }

    public long MemoryPressure
    {
        get
        {
            return memoryPressure;
        }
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
        MemoryPressure = 0L;
        ((ScriptFontProperties)this).resetPtr(null);
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
    }

    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Optimization false positive")]
    ~ScriptFontPropertiesBase()
    {
        Dispose(false);
    }
}

/// <summary>
/// Deletes the held properties pointer before storing p.
/// </summary>
internal unsafe class ScriptFontProperties : ScriptFontPropertiesBase
{
    public void resetPtr(SCRIPT_FONTPROPERTIES* p)
    {
        Module1.delete((void*)pointer, 16ul);
        pointer = p;
    }
}

/// <summary>
/// Starts empty like ScriptFontPropertiesBase, and every release step is handed to
/// FontLinkPointer.resetPtr.
/// </summary>
internal unsafe class FontLinkPointerBase : IDisposable
{
    protected IMLangFontLink2* pointer;
    protected long memoryPressure;

    public FontLinkPointerBase()
    {
        pointer = null;
        memoryPressure = 0L;
    }

    public void reset()
    {
        MemoryPressure = 0L;
        ((FontLinkPointer)this).resetPtr(null);
    }

    /// <summary>
    /// Takes p but records zero pressure, removing any pressure that was reported earlier.
    /// </summary>
    public void reset(IMLangFontLink2* p)
    {
        MemoryPressure = 0L;
        ((FontLinkPointer)this).resetPtr(p);
    }

    public void reset(IMLangFontLink2* p, long memoryPressure)
    {
        MemoryPressure = memoryPressure;
        ((FontLinkPointer)this).resetPtr(p);
    }

    public long MemoryPressure
    {
        get
        {
            return memoryPressure;
        }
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
        MemoryPressure = 0L;
        ((FontLinkPointer)this).resetPtr(null);
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
    }

    public IMLangFontLink2* GetPointer()
    {
        return pointer;
    }

    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Optimization false positive")]
    ~FontLinkPointerBase()
    {
        Dispose(false);
    }
}

namespace Zaldaren.Text.Platform
{
    public unsafe partial class LayoutFont : ReferenceCounted, IDisposable
    {
        private readonly global::LogFontPointer logFont;
        private readonly global::ScriptCachePointer cache;
        private readonly global::ScriptFontProperties fontProperties;
        private readonly global::FontLinkPointer fontLink;
        /// <summary>
        /// Moves the baseline without changing the height: it is subtracted from ascent and added
        /// to descent. For example, ascent 12, descent 4 and yOffset 2 give Ascent 10, Descent 6
        /// and Height 16.
        /// </summary>
        private readonly int yOffset;
        private int ascent;
        private int descent;
        private int fullAscent;
        private int fullDescent;
        private int averageWidth;
        private Size superscriptSize;
        private Size superscriptOffset;
        private Size subscriptSize;
        private Size subscriptOffset;
        private int underlinePosition;
        private int underlineSize;
        private int strikeoutPosition;
        private int strikeoutSize;
        private readonly CountedReference<LayoutFont> superscript;
        private readonly CountedReference<LayoutFont> subscript;
        private readonly CountedReference<LayoutFont> fallback;
        private Dictionary<KeyValuePair<string, int>, LayoutFont> mapped;

        public global::tagLOGFONTW* LogFont
        {
            get
            {
                return logFont.GetPointer();
            }
        }

        public void** Cache
        {
            get
            {
                ScriptCache* scriptCache = cache.GetPointer();
                GC.KeepAlive(this);
                return (void**)scriptCache;
            }
        }

        public SCRIPT_FONTPROPERTIES* Properties
        {
            get
            {
                return fontProperties.GetPointer();
            }
        }

        /// <summary>
        /// Reads the first int of the LOGFONTW, its lfHeight field, which LOGFONTW allows to be
        /// negative.
        /// </summary>
        public int FontSize
        {
            get
            {
                int size = *(int*)logFont.GetPointer();
                GC.KeepAlive(this);
                return size;
            }
        }

        /// <summary>
        /// A font whose ascent and descent are both zero counts as not yet measured.
        /// </summary>
        public bool IsMeasured
        {
            get
            {
                return ascent != 0 || descent != 0;
            }
        }

        /// <summary>
        /// yOffset cancels out in this sum, so Height is always ascent + descent.
        /// </summary>
        public int Height
        {
            get
            {
                return Ascent + Descent;
            }
        }

        public int Ascent
        {
            get
            {
                return ascent - yOffset;
            }
        }

        public int Descent
        {
            get
            {
                return yOffset + descent;
            }
        }

        public int FullAscent
        {
            get
            {
                return fullAscent;
            }
        }

        public int FullDescent
        {
            get
            {
                return fullDescent;
            }
        }

        public int AverageWidth
        {
            get
            {
                return averageWidth;
            }
        }

        public int UnderlinePosition
        {
            get
            {
                return underlinePosition;
            }
        }

        public int UnderlineSize
        {
            get
            {
                return underlineSize;
            }
        }

        public int StrikeoutPosition
        {
            get
            {
                return strikeoutPosition;
            }
        }

        public int StrikeoutSize
        {
            get
            {
                return strikeoutSize;
            }
        }

        /// <summary>
        /// Nested finally blocks make every step run even if an earlier one throws. The order is
        /// Cleanup, then the base release, then each owned holder in reverse order of declaration,
        /// ending with logFont.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    Cleanup();
                }
                finally
                {
                    try
                    {
                        base.Dispose();
                    }
                    finally
                    {
                        try
                        {
                            ((IDisposable)fallback).Dispose();
                        }
                        finally
                        {
                            try
                            {
                                ((IDisposable)subscript).Dispose();
                            }
                            finally
                            {
                                try
                                {
                                    ((IDisposable)superscript).Dispose();
                                }
                                finally
                                {
                                    try
                                    {
                                        ((IDisposable)fontLink).Dispose();
                                    }
                                    finally
                                    {
                                        try
                                        {
                                            ((IDisposable)fontProperties).Dispose();
                                        }
                                        finally
                                        {
                                            try
                                            {
                                                ((IDisposable)cache).Dispose();
                                            }
                                            finally
                                            {
                                                ((IDisposable)logFont).Dispose();
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        public sealed override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }

    public partial class LayoutSpanStyle : ReferenceCounted, IDisposable
    {
        /// <summary>
        /// The only owned resource here; the other fields are readonly values set once.
        /// </summary>
        private readonly CountedReference<LayoutFont> font;
        private readonly Color foregroundColor;
        private readonly Color backgroundColor;
        private readonly Elevation elevation;
        private readonly float spacingFactor;
        private readonly IShadowStyle shadow;
        private readonly IImageGlyph image;
        private readonly Color wavyUnderlineColor;
        private readonly bool underlined;
        private readonly bool strikeout;
        private readonly bool isHyperlink;

        /// <summary>
        /// GC.KeepAlive keeps this style, and with it the counted reference, alive until Get has
        /// returned.
        /// </summary>
        public LayoutFont Font
        {
            get
            {
                LayoutFont layoutFont = font.Get();
                GC.KeepAlive(this);
                return layoutFont;
            }
        }

        public Color ForegroundColor
        {
            get
            {
                return foregroundColor;
            }
        }

        public Color BackgroundColor
        {
            get
            {
                return backgroundColor;
            }
        }

        public Elevation Elevation
        {
            get
            {
                return elevation;
            }
        }

        public float SpacingFactor
        {
            get
            {
                return spacingFactor;
            }
        }

        public IShadowStyle Shadow
        {
            get
            {
                return shadow;
            }
        }

        public IImageGlyph Image
        {
            get
            {
                return image;
            }
        }

        public Color WavyUnderlineColor
        {
            get
            {
                return wavyUnderlineColor;
            }
        }

        public bool Underlined
        {
            get
            {
                return underlined;
            }
        }

        public bool Strikeout
        {
            get
            {
                return strikeout;
            }
        }

        public bool IsHyperlink
        {
            get
            {
                return isHyperlink;
            }
        }

        /// <summary>
        /// The finally block releases the font reference even if base.Dispose throws.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    base.Dispose();
                }
                finally
                {
                    ((IDisposable)font).Dispose();
                }
            }
        }

        public sealed override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }

    public unsafe partial class CharDataRange
    {
        /// <summary>
        /// Points into character data that this class never frees, so that data must outlive every
        /// range over it.
        /// </summary>
        protected CharData* data;
        protected Range range;

        public CharDataRange(CharData* data, Range range)
        {
            this.data = data;
            this.range = range;
        }

        /// <summary>
        /// subRange is relative to this range; it is converted with Range.Offset(range.Begin) and
        /// wrapped over the same data pointer, with no bounds check against this range.
        /// </summary>
        public CharDataRange Sub(Range subRange)
        {
            int begin = range.Begin;
            GC.KeepAlive(this);
            Range offsetRange = subRange.Offset(begin);
            CharDataRange result = new CharDataRange(data, offsetRange);
            GC.KeepAlive(this);
            return result;
        }

        public CharData* Data
        {
            get
            {
                return data;
            }
        }

        public Range Range
        {
            get
            {
                return range;
            }
        }

        public int Offset
        {
            get
            {
                int begin = range.Begin;
                GC.KeepAlive(this);
                return begin;
            }
        }

        public int Count
        {
            get
            {
                int length = range.Length;
                GC.KeepAlive(this);
                return length;
            }
        }

        /// <summary>
        /// Copies Count chars starting at Chars into a new array; for an empty range the array is
        /// empty and nothing is copied.
        /// </summary>
        public char[] CharsAsArray
        {
            get
            {
                char[] result = new char[range.Length];
                GC.KeepAlive(this);
                IntPtr source = new IntPtr((void*)Chars);
                int length = range.Length;
                GC.KeepAlive(this);
                Marshal.Copy(source, result, 0, length);
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Calls WidthAt with the last index, Count - 1; for an empty range that argument is -1.
        /// </summary>
        public int Width
        {
            get
            {
                int length = range.Length;
                GC.KeepAlive(this);
                return WidthAt(length - 1);
            }
        }

        /// <summary>
        /// The width at the last index minus the width just before TrailingWhitespaceIndex. For
        /// example, Count 8 with TrailingWhitespaceIndex 6 gives WidthAt(7) - WidthAt(5).
        /// </summary>
        public int TrailingWhitespaceWidth
        {
            get
            {
                int length = range.Length;
                GC.KeepAlive(this);
                return WidthAt(length - 1) - WidthAt(TrailingWhitespaceIndex - 1);
            }
        }
    }

    public unsafe partial class GlyphDataRange
    {
        private GlyphData* data;
        private Range range;

        /// <summary>
        /// Copies only the pointer and the range, so both objects then view the same glyph memory.
        /// </summary>
        [SpecialName]
        public GlyphDataRange op_Assign(GlyphDataRange other)
        {
            data = other.data;
            range = other.range;
            return this;
        }

        public Range Range
        {
            get
            {
                return range;
            }
        }

        public int Offset
        {
            get
            {
                int begin = range.Begin;
                GC.KeepAlive(this);
                return begin;
            }
        }

        public int Count
        {
            get
            {
                int length = range.Length;
                GC.KeepAlive(this);
                return length;
            }
        }

        /// <summary>
        /// Copies Count 16-bit glyph values starting at Glyphs into a new char array.
        /// </summary>
        public char[] GlyphsAsArray
        {
            get
            {
                char[] result = new char[range.Length];
                GC.KeepAlive(this);
                IntPtr source = new IntPtr((void*)Glyphs);
                int length = range.Length;
                GC.KeepAlive(this);
                Marshal.Copy(source, result, 0, length);
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Clears only the data pointer; range keeps its values, and no memory is freed here.
        /// </summary>
        public void Detach()
        {
            data = null;
        }
    }
}
