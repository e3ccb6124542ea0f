/*
 * Keeps one av_malloc buffer with a capacity in bytes. resize only reallocates when asked for more
 * than the capacity, so the buffer never shrinks and its old contents are not copied on growth.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using static Zaldaren.Replay.Platform.Ffmpeg;

namespace Zaldaren.Replay.Platform {
    class AutoByteBuffer : ByteBufferHandle {
        int capacity;

        [SuppressMessage("Microsoft.Usage",
            "CA2201:DoNotRaiseReservedExceptionTypes",
            Justification = "Translating C semantics")]
        static unsafe byte* allocate(int count) {
            byte* nv = (byte*) av_malloc((uint) count);
            // A zero-byte request may return null without counting as a failure.
            if (count != 0 && nv == null) {
                throw new OutOfMemoryException();
            }
            return nv;
        }

        public unsafe void resetPtr(byte* p) {
            av_free(this.Buffer);
            this.Buffer = p;
            // Capacity drops to 0, so the next resize reallocates however large p is.
            this.capacity = 0;
        }

        public unsafe void resetCapacity(byte* p, int capacity) {
            MemoryPressure = capacity;
            av_free(this.Buffer);
            this.Buffer = p;
            this.capacity = capacity;
        }

        public unsafe void resize(int count) {
            // With capacity 4096, resize(1024) keeps the buffer, while resize(8192) allocates
            // afresh and sets MemoryPressure to 8192.
            if (this.capacity < count) {
                byte* newValue = allocate(count);
                MemoryPressure = count;
                av_free(Buffer);
                Buffer = newValue;
                this.capacity = count;
            }
        }

        public int Capacity {
            get {
                return this.capacity;
            }
        }
    } // AutoByteBuffer
}
