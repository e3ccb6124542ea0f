using FFmpeg.AutoGen;
using System;
using System.Diagnostics.CodeAnalysis;
using static Zaldaren.Replay.Platform.Ffmpeg;

namespace Zaldaren.Replay.Platform {
    class AutoSwsContext : SwsContextHandle {

        /// <summary> Resets the given flags. </summary>
        /// <exception cref="OutOfMemoryException"> Thrown when out of memory error condition occurs.
        ///     </exception>
        /// <param name="srcW">       The source width. </param>
        /// <param name="srcH">       The source height. </param>
        /// <param name="srcFormat">  The source format. </param>
        /// <param name="dstW">       The destination width. </param>
        /// <param name="dstH">       The destination height. </param>
        /// <param name="dstFormat">  The destination format. </param>
        /// <param name="flags">      The flags. </param>
        [SuppressMessage("Microsoft.Usage",
            "CA2201:DoNotRaiseReservedExceptionTypes",
            Justification = "Translating C semantics")]
        public unsafe void Reset(int srcW,
            int srcH,
            AVPixelFormat srcFormat,
            int dstW,
            int dstH,
            AVPixelFormat dstFormat,
            int flags) {

            // sws_getCachedContext reuses the current context when the parameters match. Otherwise
            // it frees that context and returns a new one, so the field is overwritten before the
            // null check rather than keeping a freed pointer.
            SwsContext* newValue = sws_getCachedContext(Context, srcW, srcH, srcFormat, dstW, dstH, dstFormat, flags, null, null,
                null);
            Context = newValue;
            if (newValue == null) {
                throw new OutOfMemoryException();
            }
        }

        /// <summary> Resets this object. </summary>
        public unsafe void resetPtr(SwsContext* p) {
            // sws_freeContext accepts null, so an empty handle needs no check.
            sws_freeContext(Context);
            Context = p;
        }
    } // class AutoSwsContext
}
