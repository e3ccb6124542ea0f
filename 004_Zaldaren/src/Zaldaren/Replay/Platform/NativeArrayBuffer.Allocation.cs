/*
 * Allocates a native PixelData array with av_malloc and turns a failed allocation for a nonzero
 * count into an OutOfMemoryException.
 */
#define CODE_ANALYSIS
using System;
using Module = Module1;

namespace Zaldaren.Replay.Platform {
    unsafe partial class NativeArrayBuffer : NativeBlockBase
    {
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "Translating C semantics")]
        static PixelData* AllocateNativeArray(int count)
        {
            // count << 2 requests count times 4 bytes, so 100 elements request 400 bytes.
            var ptr = (PixelData*)Module.av_malloc((uint)(count << 2));

            if (count != 0 && ptr == null)
                throw new OutOfMemoryException();

            return ptr;
        }
    }
}
