using System;
using static Zaldaren.Replay.Platform.Ffmpeg;

namespace Zaldaren.Replay.Platform {
    /// <summary> Scaler for video. </summary>
    class Scaler : IDisposable {
        readonly int audioFrameSize;
        readonly AutoSwsContext wrapper;

        public void Flush() {
        }

        /// <summary> Resource release implementation. </summary>
        protected virtual void Dispose(bool disposing) {
            // The scaling context is disposed in a finally block, so it is released even if
            // anything in the try throws.
            if (disposing) {
                try {
                } finally {
                    wrapper.Dispose();
                }
            }
        }

        /// <summary>
        /// Releases the resources used by the current instance of the
        /// <see cref="Scaler" /> class.
        /// </summary>
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary> Fill image. </summary>
        /// <param name="data">      The data. </param>
        /// <param name="fillColor"> Color of the fill. </param>
        public static unsafe void FillImage(ImageBits* data, PixelData fillColor) {
            // Static and independent of any scaling context, so it can be used without a Scaler
            // instance.
            FillImageBits(data, fillColor);
        }
    } // Scaler
}
