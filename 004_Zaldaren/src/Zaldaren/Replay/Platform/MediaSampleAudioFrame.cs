/*
 * Audio frame that lives in a counted pool. The pool builds it with a collector passed to the
 * PoolCounted base, and each frame owns a NativeArrayBuffer created once in the constructor. The
 * sample pointer, count, format, channel layout and frequency are read-only properties over
 * private fields, while Range can be set by the frame's user. Deallocate empties the buffer before
 * handing over to the base class, and Dispose(true) disposes the base first and the buffer last.
 */
namespace Zaldaren.Replay.Platform
{
    using System;
    using System.Runtime.InteropServices;

    using Zaldaren.Replay.Model;
    using Zaldaren.Replay.Model.Media;

    internal sealed unsafe class MediaSampleAudioFrame : PoolCounted<MediaSampleAudioFrame>, IAudioFrame
    {
        private RationalTimeRange range;
        /// <summary>
        /// Readonly, so the same buffer object stays with the frame for its whole life. It is only
        /// emptied, never replaced.
        /// </summary>
        private readonly NativeArrayBuffer af;

        public MediaSampleAudioFrame(IPoolCountedCollector<MediaSampleAudioFrame> collector)
            : base(collector)
        {
            this.af = new NativeArrayBuffer();
        }
        private byte* samples;
        private int sampleCount;
        private AudioSampleFormat sampleFormat;
        private AudioChannelLayout channelLayout;
        private int sampleFrequency;

        public byte* Samples
        {
            get
            {
                return this.samples;
            }
        }

        public int SampleCount
        {
            get
            {
                return this.sampleCount;
            }
        }

        public AudioSampleFormat SampleFormat
        {
            get
            {
                return this.sampleFormat;
            }
        }

        public AudioChannelLayout ChannelLayout
        {
            get
            {
                return this.channelLayout;
            }
        }

        public int SampleFrequency
        {
            get
            {
                return this.sampleFrequency;
            }
        }

        public RationalTimeRange Range
        {
            get
            {
                return this.range;
            }
            set
            {
                this.range = value;
            }
        }

        private void ReleaseInternals()
        { }

        protected sealed override void Deallocate()
        {
            // dispose dynamically allocated fields/members/resources
            var paf = this.af;
            // Zeroes the buffer's reported GC pressure before resetting it. The buffer object
            // itself is kept, since the field is readonly.
            paf.MemoryPressure = 0L;
            paf.reset();
            base.Deallocate();
        }

        protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                }
                finally
                {
                    try
                    {
                        base.Dispose(true);
                    }
                    finally
                    {
                        // Placed in a finally block so the buffer is disposed even if
                        // base.Dispose(true) throws.
                        this.af.Dispose();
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
