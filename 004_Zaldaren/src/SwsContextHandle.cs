using FFmpeg.AutoGen;
using System;
using Zaldaren.Replay.Platform;

/// <summary>
///     Safe smart pointer to a <c>SwsContext</c>.
/// </summary>
internal partial class SwsContextHandle : IDisposable {
    /// <summary>
    /// Owned scaling context. Every release path casts to AutoSwsContext, so an instance of any
    /// other type fails with InvalidCastException.
    /// </summary>
    protected unsafe SwsContext* Context;
    protected long memoryPressure;

    public unsafe SwsContextHandle() {
        Context = null;
        memoryPressure = 0;
    }

    private unsafe void ReleaseResources() {
        // Undo whatever was reported: a positive amount is removed and a negative one added back.
        // This leaves zero on the GC before the context is freed.
        long increment = memoryPressure;
        if (0 < increment) {
            GC.RemoveMemoryPressure(increment);
        } else if (increment < 0) {
            GC.AddMemoryPressure(-increment);
        }
        memoryPressure = 0;

        ((AutoSwsContext) this).resetPtr(null);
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

        ((AutoSwsContext) this).resetPtr(null);
    }

    /// <summary>Resets the object by releasing the contained pointer if any and changing the reference to <paramref name="p" />.</summary>
    public unsafe void reset(SwsContext* p) {
        long increment = memoryPressure;
        if (0 < increment) {
            GC.RemoveMemoryPressure(increment);
        } else if (increment < 0) {
            GC.AddMemoryPressure(-increment);
        }
        memoryPressure = 0;

        ((AutoSwsContext) this).resetPtr(p);
    }

    /// <summary>Resets the object by releasing the contained pointer if any, changing the reference to <paramref name="p" /> and adjusting the <c>MemoryPressure</c>.</summary>
    public unsafe void reset(SwsContext* p, long memoryPressure) {
        // Only the change is reported. For example, 300 to 500 adds 200, and 500 to 300 removes
        // 200.
        long old = this.memoryPressure;

        if (memoryPressure < old) {
            GC.RemoveMemoryPressure(old - memoryPressure);
        } else if (old < memoryPressure) {
            GC.AddMemoryPressure(memoryPressure - old);
        }
        this.memoryPressure = memoryPressure;

        ((AutoSwsContext) this).resetPtr(p);
    }

    /// <summary>Returns the underlying pointer.</summary>
    public unsafe SwsContext* GetContext() {
        return Context;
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
        // Only explicit disposal goes through ReleaseResources. The finalizer path calls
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
    public static unsafe implicit operator SwsContext*(SwsContextHandle sptr) {
        return sptr.Context;
    }
}
