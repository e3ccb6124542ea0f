using System;
using Zaldaren.Replay.Model.Media;
using static Zaldaren.Replay.Platform.Ffmpeg;

namespace Zaldaren.Replay.Platform {
    sealed partial class AudioFrame : PoolCounted<AudioFrame>, IAudioFrame {
        int sampleCount;
        RationalTimeRange range;
        readonly AudioSampleFormat sampleFormat;
        readonly AudioChannelLayout channelLayout;
        readonly int rate;
        /// <summary>
        /// Sample buffer sized as bytes per sample times channels times sample count.
        /// </summary>
        readonly AutoByteBuffer wrapper;

        /// <summary> Sets a capacity. </summary>
        /// <param name="capacity"> The capacity. </param>
        public AudioFrame(IPoolCountedCollector<AudioFrame> collector, AudioSampleFormat sampleFormat,
                          AudioChannelLayout channelLayout, int rate)
            : base(collector) {
            this.sampleFormat = sampleFormat;
            this.channelLayout = channelLayout;
            this.rate = rate;
            this.wrapper = new AutoByteBuffer();
        }

        /// <summary> Fills the frame's samples with silence. </summary>
        public unsafe void Clear() {
            int channels = av_get_channel_layout_nb_channels((ulong) this.channelLayout);
            byte* samples = this.wrapper.GetBuffer();
            FFmpeg.AutoGen.ffmpeg.av_samples_set_silence(&samples, 0, this.sampleCount, channels,
                (FFmpeg.AutoGen.AVSampleFormat) this.sampleFormat);
        }

        public void SetCapacity(int capacity) {
            // Reserves room without changing SampleCount. For example, 1024 stereo 16-bit samples
            // need 2 * 2 * 1024 = 4096 bytes.
            int bytesPerSample = av_get_bytes_per_sample(((IAudioFrame) this).SampleFormat)*
                                 av_get_channel_layout_nb_channels((ulong) ((IAudioFrame) this).ChannelLayout);
            this.wrapper.resize(bytesPerSample*capacity);
        }

        /// <summary> Resizes the given sampleCount. </summary>
        /// <param name="sampleCount"> Number of samples. </param>
        public void Resize(int sampleCount) {
            int bytesPerSample = av_get_bytes_per_sample(((IAudioFrame) this).SampleFormat)*
                                 av_get_channel_layout_nb_channels((ulong) ((IAudioFrame) this).ChannelLayout);
            // The buffer never shrinks, so a smaller count keeps the larger allocation.
            this.wrapper.resize(bytesPerSample*sampleCount);
            SampleCount = sampleCount;
            Clear();
        }

        /// <summary> Gets the samples. </summary>
        /// <value> The samples. </value>
        public unsafe byte* Samples {
            // The pointer changes whenever a resize grows the buffer, so it must be read again
            // after SetCapacity or Resize.
            get { return this.wrapper.GetBuffer(); }
        }

        /// <summary> Gets or sets the samples. </summary>
        /// <value> The number of samples. </value>
        public int SampleCount {
            get { return sampleCount; }
            set { sampleCount = value; }
        }


        public AudioSampleFormat SampleFormat {
            get { return sampleFormat; }
        }

        public AudioChannelLayout ChannelLayout {
            get { return channelLayout; }
        }

        public int SampleFrequency {
            get { return rate; }
        }

        /// <summary> Gets or sets the range. </summary>
        /// <value> The range. </value>
        public RationalTimeRange Range {
            get { return range; }
            set { range = value; }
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
                    // The finally releases the sample buffer even if base disposal throws.
                    base.Dispose(true);
                } finally {
                    this.wrapper.Dispose();
                }
            } else {
                base.Dispose(false);
            }
        }
    }
}
