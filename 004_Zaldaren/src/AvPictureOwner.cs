using System;
using Zaldaren.Replay.Platform;

/// <summary>
///     Safe smart pointer to an <c>AVPicture</c>.
/// </summary>
internal partial class AvPictureOwner : IDisposable {
    /// <summary>
    /// Owned picture. It is released only through AutoAVPicture.resetPtr, so every instance must
    /// really be an AutoAVPicture or the casts below throw InvalidCastException.
    /// </summary>
    protected unsafe AVPicture* Picture;
    /// <summary>
    /// Bytes currently reported to the GC for this picture. Every change is applied as a
    /// difference, so the amount added to the GC stays equal to this field.
    /// </summary>
    protected long memoryPressure;

    public unsafe AvPictureOwner() {
        Picture = null;
        memoryPressure = 0;
    }

    private unsafe void ReleaseResources() {
        // A negative value was reported as a removal, so undoing it adds the amount back. Either
        // way the GC balance returns to zero before the picture is freed.
        long increment = memoryPressure;
        if (0 < increment) {
            GC.RemoveMemoryPressure(increment);
        } else if (increment < 0) {
            GC.AddMemoryPressure(-increment);
        }
        memoryPressure = 0;

        ((AutoAVPicture) this).resetPtr(null);
    }

    /// <summary>Resets the object by releasing the contained pointer if any and changing the reference to <see langword="null" />.</summary>
    public unsafe void reset() {
        long increment = memoryPressure;
        if (0 < increment) {
            GC.RemoveMemoryPressure(increment);
        } else if (increment < 0) {
            GC.AddMemoryPressure(-increment);
        }
        memoryPressure = 0;

        ((AutoAVPicture) this).resetPtr(null);
    }

    /// <summary>Resets the object by releasing the contained pointer if any and changing the reference to <paramref name="p" />.</summary>
    public unsafe void reset(AVPicture* p) {
        long increment = memoryPressure;
        if (0 < increment) {
            GC.RemoveMemoryPressure(increment);
        } else if (increment < 0) {
            GC.AddMemoryPressure(-increment);
        }
        memoryPressure = 0;

        ((AutoAVPicture) this).resetPtr(p);
    }

    /// <summary>Resets the object by releasing the contained pointer if any, changing the reference to <paramref name="p" /> and adjusting the <c>MemoryPressure</c>.</summary>
    public unsafe void reset(AVPicture* p, long memoryPressure) {
        // Only the difference is reported. Going from 100 to 40 removes 60, going from 40 to 100
        // adds 60, and an equal value reports nothing.
        long old = this.memoryPressure;

        if (memoryPressure < old) {
            GC.RemoveMemoryPressure(old - memoryPressure);
        } else if (old < memoryPressure) {
            GC.AddMemoryPressure(memoryPressure - old);
        }
        this.memoryPressure = memoryPressure;

        ((AutoAVPicture) this).resetPtr(p);
    }

    /// <summary>Returns the underlying pointer.</summary>
    public unsafe AVPicture* GetPicture() {
        return Picture;
    }

    /// <summary>Accesses the underlying pointer for simple offsetting operations.</summary>
    public static unsafe AVPicture* op_MemberSelection(AvPictureOwner sptr) {
        return sptr.Picture;
    }

    public long MemoryPressure {
        get {
            return memoryPressure;
        }
        set {
            long old = memoryPressure;
            if (value < old) {
                GC.RemoveMemoryPressure(old - value);
            } else if (old < value) {
                GC.AddMemoryPressure(value - old);
            }
            memoryPressure = value;
        }
    }

    /// <summary>Releases the associated object</summary>
    protected virtual void Dispose(bool disposing) {
        // Explicit disposal goes through ReleaseResources, while the finalizer path calls
        // ReleaseNativeMemory.
        if (disposing) {
            ReleaseResources();
        } else {
            ReleaseNativeMemory();
        }
    }

    /// <summary>Releases the associated object</summary>
    public void Dispose() {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>Returns the underlying pointer.</summary>
    public static unsafe AVPicture* op_PointerDereference(AvPictureOwner sptr) {
        return sptr.Picture;
    }
}
