using System;
using FFmpeg.AutoGen;
using Zaldaren.Replay.Platform;

/// <summary>
///     Safe smart pointer to a <c>SwrContext</c>.
/// </summary>
internal partial class SwrContextHandle : IDisposable {
    /// <summary>
    /// Owned resampling context. Every release path casts to AutoSwrContext, so an instance of any
    /// other type fails with InvalidCastException.
    /// </summary>
    protected unsafe SwrContext* Context;
    protected long memoryPressure;

    public unsafe SwrContextHandle() {
        Context = null;
        memoryPressure = 0;
    }

    private unsafe void ReleaseResources() {
        // A positive amount is removed and a negative one added back, so the GC balance is zero
        // before the context is released.
        long increment = memoryPressure;
        if (0 < increment) {
            GC.RemoveMemoryPressure(increment);
        } else if (increment < 0) {
            GC.AddMemoryPressure(-increment);
        }
        memoryPressure = 0;

        ((AutoSwrContext) this).resetPtr(null);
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

        ((AutoSwrContext) this).resetPtr(null);
    }

    /// <summary>Resets the object by releasing the contained pointer if any and changing the reference to <paramref name="p" />.</summary>
    public unsafe void reset(SwrContext* p) {
        long increment = memoryPressure;
        if (0 < increment) {
            GC.RemoveMemoryPressure(increment);
        } else if (increment < 0) {
            GC.AddMemoryPressure(-increment);
        }
        memoryPressure = 0;

        ((AutoSwrContext) this).resetPtr(p);
    }

    /// <summary>Resets the object by releasing the contained pointer if any, changing the reference to <paramref name="p" /> and adjusting the <c>MemoryPressure</c>.</summary>
    public unsafe void reset(SwrContext* p, long memoryPressure) {
        // Only the difference is reported. For example, 1000 to 250 removes 750, and 250 to 1000
        // adds 750.
        long old = this.memoryPressure;

        if (memoryPressure < old) {
            GC.RemoveMemoryPressure(old - memoryPressure);
        } else if (old < memoryPressure) {
            GC.AddMemoryPressure(memoryPressure - old);
        }
        this.memoryPressure = memoryPressure;

        ((AutoSwrContext) this).resetPtr(p);
    }

    /// <summary>Returns the underlying pointer.</summary>
    public unsafe SwrContext* GetContext() {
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
    public static unsafe implicit operator SwrContext*(SwrContextHandle sptr) {
        return sptr.Context;
    }
}
