using System;
using Zaldaren.Replay.Platform;

/// <summary>
/// Safe smart pointer to a native byte buffer.
/// </summary>
internal partial class ByteBufferHandle : IDisposable {
    /// <summary>
    /// Owned buffer. It is freed only through AutoByteBuffer.resetPtr, so every instance must be an
    /// AutoByteBuffer for the casts to succeed.
    /// </summary>
    protected unsafe byte* Buffer;
    protected long memoryPressure;

    public unsafe ByteBufferHandle() {
        this.Buffer = null;
        this.memoryPressure = 0;
    }

    private unsafe void ReleaseResources() {
        // A positive amount is removed and a negative one added back, so the GC balance is zero
        // before the buffer is freed.
        long increment = this.memoryPressure;
        if (0 < increment) {
            GC.RemoveMemoryPressure(increment);
        } else if (increment < 0) {
            GC.AddMemoryPressure(-increment);
        }
        this.memoryPressure = 0;

        ((AutoByteBuffer) this).resetPtr(null);
    }

    /// <summary>Resets the object by releasing the contained pointer if any and changing the reference to <see langword="null" />.</summary>
    public unsafe void reset() {
        long increment = this.memoryPressure;
        if (0 < increment) {
            GC.RemoveMemoryPressure(increment);
        } else if (increment < 0) {
            GC.AddMemoryPressure(-increment);
        }
        this.memoryPressure = 0;

        ((AutoByteBuffer) this).resetPtr(null);
    }

    /// <summary>Resets the object by releasing the contained pointer if any and changing the reference to <paramref name="p" />.</summary>
    public unsafe void reset(byte* p) {
        // The reported size is cleared. The new buffer counts as zero bytes until MemoryPressure
        // is set.
        long increment = this.memoryPressure;
        if (0 < increment) {
            GC.RemoveMemoryPressure(increment);
        } else if (increment < 0) {
            GC.AddMemoryPressure(-increment);
        }
        this.memoryPressure = 0;

        ((AutoByteBuffer) this).resetPtr(p);
    }

    /// <summary>Resets the object by releasing the contained pointer if any, changing the reference to <paramref name="p" /> and adjusting the <c>MemoryPressure</c>.</summary>
    public unsafe void reset(byte* p, long memoryPressure) {
        // Only the difference is reported. For example, 4096 to 1024 removes 3072, and 1024 to
        // 4096 adds 3072.
        var old = this.memoryPressure;

        if (memoryPressure < old) {
            GC.RemoveMemoryPressure(old - memoryPressure);
        } else if (old < memoryPressure) {
            GC.AddMemoryPressure(memoryPressure - old);
        }
        this.memoryPressure = memoryPressure;

        ((AutoByteBuffer) this).resetPtr(p);
    }

    /// <summary>Returns the underlying pointer.</summary>
    public unsafe byte* GetBuffer() {
        return Buffer;
    }

    /// <summary>Returns the underlying pointer.</summary>
    public static unsafe implicit operator byte*(ByteBufferHandle sptr) {
        // The handle keeps ownership, so the caller must not free the pointer or keep it past a
        // reset or resize.
        return sptr.Buffer;
    }

    public long MemoryPressure {
        get {
            return this.memoryPressure;
        }
        set {
            var old = this.memoryPressure;
            if (value < old) {
                GC.RemoveMemoryPressure(old - value);
            } else if (old < value) {
                GC.AddMemoryPressure(value - old);
            }
            this.memoryPressure = value;

        } // Required because we cannot know whether the instance is e.g. bigger than it transparently seems to be.
    }

    /// <summary>Resource release implementation.</summary>
    protected virtual void Dispose(bool disposing) {
        // Explicit disposal uses ReleaseResources, while the finalizer path calls
        // ReleaseNativeMemory.
        if (disposing) {
            ReleaseResources();
        } else {
            ReleaseNativeMemory();
        }
    }

    /// <summary>Resource release implementation.</summary>
    public void Dispose() {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
