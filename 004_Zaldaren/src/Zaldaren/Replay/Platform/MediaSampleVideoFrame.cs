/*
 * Pooled video frame that owns a NativeArrayBuffer plus native stride and data-pointer arrays, and
 * reports its pixel format, size and planes through IVideoFrame. Release empties the buffer and
 * clears the first stride and data entries but keeps the arrays. ReleaseInternals instead frees
 * both arrays through Module1.eic and nulls the fields. Dispose(true) runs ReleaseInternals, then
 * base.Dispose(true), then disposes the buffer, with each later step in a finally of the one
 * before.
 */
namespace Zaldaren.Replay.Platform
{
    using FFmpeg.AutoGen;
    using System;
    using System.Drawing;
    using System.Runtime.InteropServices;


    internal sealed unsafe class MediaSampleVideoFrame : PoolCounted<MediaSampleVideoFrame>, IVideoFrame
    {
        private RationalTimeRange range;

        private readonly NativeArrayBuffer frame;

        public MediaSampleVideoFrame(IPoolCountedCollector<MediaSampleVideoFrame> collector)
            : base(collector)
        {
            this.frame = new NativeArrayBuffer();
        }

        private AVPixelFormat format;
        private Size size;

        private int* stride;
        private void** data;

        public void Release()
        {
            // Empties the buffer and drops its reported pressure, then clears only the first
            // stride entry and the first data pointer. Those writes go through stride and data, so
            // both must still be non-null, which is no longer the case once ReleaseInternals has
            // run.
            var af = this.frame;
            af.MemoryPressure = 0L;
            af.reset();
            *this.stride = 0;
            *this.data = null;
        }

        public AVPixelFormat Format
        {
            get
            {
                return this.format;
            }
        }

        public Size Size
        {
            get
            {
                return this.size;
            }
        }

        public int* Stride
        {
            get
            {
                return this.stride;
            }
        }

        public void** Data
        {
            get
            {
                return this.data;
            }
        }

        public IVideoFrame AlphaFrame
        {
            get
            {
                // This frame type never carries a separate alpha plane.
                return null;
            }
        }

        public RationalTimeRange Range
        {
            get
            {
                return range;
            }
            set
            {
                range = value;
            }
        }

        private void ReleaseInternals()
        {
            Module1.eic(this.stride);
            // Nulling each field after freeing it keeps Stride and Data from handing out freed
            // addresses.
            this.stride = null;
            Module1.eic(this.data);
            this.data = null;
        }

        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    ReleaseInternals();
                }
                finally
                {
                    try
                    {
                        base.Dispose(true);
                    }
                    finally
                    {
                        this.frame.Dispose();
                    }
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }
}
