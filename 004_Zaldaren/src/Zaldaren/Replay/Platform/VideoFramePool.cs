using FFmpeg.AutoGen;
using System.Drawing;

namespace Zaldaren.Replay.Platform {
    class VideoFramePool : CountedPool<VideoFrame> {
        AVPixelFormat pixelFormat;
        Size size;

        /// <summary>
        /// Every frame from this pool shares the given format and size. The limit is passed to the
        /// base pool.
        /// </summary>
        public VideoFramePool(int limit, AVPixelFormat format, Size size) : base(limit) {
            pixelFormat = format;
            this.size = size;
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

        /// <summary> Creates a new new video frame. </summary>
        /// <param name="collector"> The collector. </param>
        /// <returns> A VideoFrame. </returns>
        protected override VideoFrame Create(IPoolCountedCollector<VideoFrame> collector) {
            // New frames carry the pool's collector, so dropping their last reference returns them
            // here.
            return new VideoFrame(collector, pixelFormat, size);
        }
    }
}
