using System;
using System.Diagnostics.CodeAnalysis;

/// <summary>
///     Safe smart pointer to a <c>CCritSec</c>.
/// </summary>
internal class CritSecHandle : IDisposable {
    /// <summary>
    /// Owned critical section. It is destroyed only through AutoCritSec.resetPtr, so every instance
    /// must be an AutoCritSec for the casts to succeed.
    /// </summary>
    protected unsafe CCritSec* Section;
    protected long memoryPressure;

    /// <summary>
    /// Ownership of p passes to the handle. No memory pressure is reported here, unlike reset(p),
    /// so the count starts at zero even for a non-null section.
    /// </summary>
    public unsafe CritSecHandle(CCritSec* p) {
        Section = null;
        memoryPressure = 0;

        ((AutoCritSec) this).resetPtr(p);
    }

    private unsafe void ReleaseResources() {
        long increment = memoryPressure;
        if (0 < increment) {
            GC.RemoveMemoryPressure(increment);
        } else if (increment < 0) {
            GC.AddMemoryPressure(-increment);
        }
        memoryPressure = 0;

        ((AutoCritSec) this).resetPtr(null);
    }

    [SuppressMessage("Microsoft.Performance",
        "CA1811:AvoidUncalledPrivateCode",
        Justification = "Optimization false positive")]
    private unsafe void ReleaseNativeMemory() {
        // Finalizer path. It balances the GC the same way as ReleaseResources before the section
        // is destroyed.
        long increment = memoryPressure;
        if (0 < increment) {
            GC.RemoveMemoryPressure(increment);
        } else if (increment < 0) {
            GC.AddMemoryPressure(-increment);
        }
        memoryPressure = 0;

        ((AutoCritSec) this).resetPtr(null);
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

        ((AutoCritSec) this).resetPtr(null);
    }

    /// <summary>Resets the object by releasing the contained pointer if any and changing the reference to <paramref name="p" />.</summary>
    public unsafe void reset(CCritSec* p) {
        // A non-null section is reported as 24 bytes and null as none. Switching between the two
        // therefore adds or removes exactly 24.
        long pressure = p != null ? 24 : 0;
        long old = memoryPressure;

        if (pressure < old) {
            GC.RemoveMemoryPressure(old - pressure);
        } else if (old < pressure) {
            GC.AddMemoryPressure(pressure - old);
        }
        memoryPressure = pressure;

        ((AutoCritSec) this).resetPtr(p);
    }

    /// <summary>Resets the object by releasing the contained pointer if any, changing the reference to <paramref name="p" /> and adjusting the <c>MemoryPressure</c>.</summary>
    public unsafe void reset(CCritSec* p, long memoryPressure) {
        // An explicit amount replaces the fixed value that reset(p) would use.
        long old = this.memoryPressure;

        if (memoryPressure < old) {
            GC.RemoveMemoryPressure(old - memoryPressure);
        } else if (old < memoryPressure) {
            GC.AddMemoryPressure(memoryPressure - old);
        }
        this.memoryPressure = memoryPressure;

        ((AutoCritSec) this).resetPtr(p);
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
        // Explicit disposal uses ReleaseResources, while the finalizer path uses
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
    public unsafe CCritSec* GetSection() {
        return Section;
    }

    /// <summary>Returns the underlying pointer.</summary>
    public static unsafe implicit operator CCritSec*(CritSecHandle sptr) {
        return sptr.Section;
    }
}
