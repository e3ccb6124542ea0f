using FFmpeg.AutoGen;
using System;
using System.Drawing;
using Zaldaren.Replay.Model.Media;

namespace Zaldaren.Replay.Platform {
    sealed partial class PlaneAsGrayVideoFrame : PoolCounted<PlaneAsGrayVideoFrame>, IVideoFrame {
        /// <summary>
        /// Keeps the source frame alive while this view uses it. The plane is read in place from
        /// the source and never copied.
        /// </summary>
        readonly FrameView sourceFrameWrapper;
        readonly int planeIndex;

        /// <summary> Gets or sets the video frame. </summary>
        /// <value> The video frame. </value>
        public PlaneAsGrayVideoFrame(IPoolCountedCollector<PlaneAsGrayVideoFrame> collector, int planeIndex)
            : base(collector) {
            this.sourceFrameWrapper = new FrameView();
            this.planeIndex = planeIndex;
        }

        public IVideoFrame Original {
            get { return sourceFrameWrapper.Get(); }
            set { sourceFrameWrapper.Reset(value); }
        }

        /// <summary> Gets the format. </summary>
        /// <value> The format. </value>
        public AVPixelFormat Format
        {
            // Always reported as 8-bit gray, whatever the source format.
            get { return AVPixelFormat.AV_PIX_FMT_GRAY8; }
        }

        /// <summary> Gets the size. </summary>
        /// <value> The size. </value>
        public Size Size {
            // Reports the source frame's full size, not the size of the chosen plane. Throws
            // NullReferenceException when no source is set.
            get { return sourceFrameWrapper.Get().Size; }
        }

        /// <summary> Gets the stride. </summary>
        /// <value> The stride. </value>
        public unsafe int* Stride {
            get {
                IVideoFrame original = sourceFrameWrapper.Get();
                // Offsetting by planeIndex makes the chosen plane appear as plane 0. For example,
                // index 1 exposes the source's second plane and its line size.
                return original.Stride + planeIndex;
            }
        }

        /// <summary> Gets the data. </summary>
        /// <value> The data. </value>
        public unsafe void** Data {
            get {
                IVideoFrame original = sourceFrameWrapper.Get();
                return original.Data + planeIndex;
            }
        }

        /// <summary> Gets the alpha frame. </summary>
        /// <value> The alpha frame. </value>
        public IVideoFrame AlphaFrame {
            get { return null; }
        }

        /// <summary> Gets the range. </summary>
        /// <value> The range. </value>
        public RationalTimeRange Range {
            // Taken from the source frame, so it changes whenever Original is replaced.
            get { return sourceFrameWrapper.Get().Range; }
        }

        /// <summary> Resource release implementation. </summary>
        protected sealed override void Deallocate() {
            // Dropping the source reference before pooling lets the source frame reach zero and
            // return to its own pool.
            sourceFrameWrapper.Reset();
            base.Deallocate();
        }

        /// <summary>
        /// Resource release implementation.
        /// </summary>
        /// <param name="disposing">
        /// The value <see langword="true" /> indicates that this method was called by the
        /// <see cref="ReferenceCounted.Dispose()" /> method; otherwise <see langword="false" />.
        /// </param>
        protected sealed override void Dispose(bool disposing) {
            if (disposing) {
                try {
                    base.Dispose(true);
                } finally {
                    // The finally releases the source reference even if base disposal throws.
                    sourceFrameWrapper.Dispose();
                }
            } else {
                base.Dispose(false);
            }
        }
    } // PlaneAsGrayVideoFrame
}
