using FFmpeg.AutoGen;
using System;
using System.Drawing;
using Zaldaren.Replay.Model.Media;

namespace Zaldaren.Replay.Platform {
    sealed partial class VideoFrame : PoolCounted<VideoFrame>, IVideoFrame {
        RationalTimeRange range;
        AVPixelFormat pixelFormat;
        Size size;
        readonly AutoAVPicture picture;
        readonly FrameView alphaFrameWr;

        /// <summary> A frame with its own picture of the given format and size. </summary>
        public VideoFrame(IPoolCountedCollector<VideoFrame> collector, AVPixelFormat pixelFormat, Size size)
            : base(collector) {
            this.pixelFormat = pixelFormat;
            this.size = size;
            this.alphaFrameWr = new FrameView();
            this.picture = new AutoAVPicture();
            this.picture.Reset(pixelFormat, size.Width, size.Height);
        }

        /// <summary> Gets the format. </summary>
        /// <value> The format. </value>
        public AVPixelFormat Format {
            get { return pixelFormat; }
        }

        /// <summary> Gets the size. </summary>
        /// <value> The size. </value>
        public Size Size {
            get { return size; }
        }

        /// <summary> Gets the stride. </summary>
        /// <value> The stride. </value>
        public unsafe int* Stride {
            // Line sizes sit at byte offset 32 of the picture, where AutoAVPicture.Reset has
            // av_image_alloc write them.
            get { return (int*) ((byte*) picture.GetPicture() + 32); }
        }

        /// <summary> Gets the data. </summary>
        /// <value> The data. </value>
        public unsafe void** Data {
            // Plane pointers begin the picture struct, so the picture pointer also serves as the
            // data array.
            get { return (void**) picture.GetPicture(); }
        }

        /// <summary> Gets or sets the alpha frame. </summary>
        /// <value> The alpha frame. </value>
        public IVideoFrame AlphaFrame {
            get { return alphaFrameWr.Get(); }
            // The alpha frame gains a reference here. It loses that reference on replacement or
            // when this frame returns to its pool.
            set { alphaFrameWr.Reset(value); }
        }

        /// <summary> Gets or sets the range. </summary>
        /// <value> The range. </value>
        public RationalTimeRange Range {
            get { return range; }
            set { range = value; }
        }

        /// <summary> Resource release implementation. </summary>
        protected sealed override void Deallocate() {
            // Before returning to the pool, the alpha reference is dropped and the range cleared,
            // so a reused frame carries no state from its last use. The picture is kept.
            alphaFrameWr.Reset();
            Range = RationalTimeRange.Zero;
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
                    // Nested finally blocks release both the alpha view and the picture even if an
                    // earlier step throws.
                    base.Dispose(true);
                } finally {
                    try {
                        alphaFrameWr.Dispose();
                    } finally {
                        picture.Dispose();
                    }
                }
            } else {
                base.Dispose(false);
            }
        }
    } // VideoFrame
}
