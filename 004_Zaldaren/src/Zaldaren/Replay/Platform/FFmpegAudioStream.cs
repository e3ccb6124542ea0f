/*
 * Decodes one FFmpeg audio stream. The constructor reads the codec context to publish an
 * AudioStreamInfo and builds a resampler that converts decoded samples to the presented sample
 * format and the default channel layout for the same channel count, keeping the sample rate. Flush
 * and end-of-stream clear pending data before handing off to FFmpegStream, and readers take the
 * current frame from BufferHead. Dispose releases pending data, the base stream, the frame pool,
 * the scratch frame and the resampler, in that order.
 */
using FFmpeg.AutoGen;
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

using Zaldaren.Replay.Model.Media;

namespace Zaldaren.Replay.Platform
{
    /// <summary>
    /// Provides decoding of media presented with a single audio stream.
    /// </summary>
    unsafe internal partial class FFmpegAudioStream : FFmpegStream, IFFmpegAudioStream
    {
        /// <summary>
        /// The duration buffered by each poll of the channel pool.
        /// </summary>
        private static readonly RationalTime ChannelPollBufferDuration = RationalTime.FromMilliseconds(Rational.Param(50));

        private readonly AVSampleFormat _presentationFormat;
        private readonly int _sampleByteSize;
        private readonly int _presentedSampleRate;
        private readonly ulong _presentedChannelLayout;
        private readonly long _skipFrameCount;
        private readonly AutoSwrContext _swrCtx;
        private readonly AutoAVFrame _swrFrame;
        private readonly AudioFramePool _channelPool;
        private RationalTime _channelPos;

        #region FFmpegStream
        /// <summary>
        /// Performs the recognition and translation of the stream into a container having fields needed by the
        /// decoder.
        /// </summary>
        /// <param name="stream"></param>
        internal FFmpegAudioStream(AVStream* stream)
            : base(stream)
        {
            var codec = CodecContext;

            AVSampleFormat sampleFormat = (AVSampleFormat)codec->sample_fmt;
            Info = new AudioStreamInfo(
                               (int)codec->sample_rate,
                               (int)codec->channels, 
                               DecodeSampleFormat(sampleFormat), 
                               DecodeDistribution(sampleFormat));

            _presentationFormat = PresentedSampleFormat(sampleFormat);
            // Bytes for one sample across all channels; for example, a 2-byte format with 2
            // channels gives 4.
            _sampleByteSize = NativeMethods.av_get_bytes_per_sample(sampleFormat) * codec->channels;
            // The presented rate equals the decoded rate, so the resampler changes format and
            // layout but not rate.
            _presentedSampleRate = (int)codec->sample_rate;
            // The output layout is the default layout for the codec's channel count, so the number
            // of channels is kept.
            _presentedChannelLayout = (ulong)NativeMethods.av_get_default_channel_layout((int)codec->channels);

            // Checked only in debug builds: the codec's own layout should already equal that
            // default layout.
            Debug.Assert(codec->channel_layout == (ulong)NativeMethods.av_get_default_channel_layout(codec->channels), "Verify that the av_get_channel_layout_nb_channels returns the same counts as av_get_default_channel_layout in this circumstance");
            // Sample count for one 50 ms poll, using the rate factor between decoded and presented
            // rates, counted as 16-bit samples and passed ToleranceSamples.
            _skipFrameCount = (long)FFmpegHelper.ComputeSampleCount((ulong)NativeMethods.av_get_default_channel_layout((int)InfoChannelCount), 
                                                                 RationalResampleFactory(codec->sample_rate, _presentedSampleRate), 
                                                                 ChannelPollBufferDuration, 
                                                                 AVSampleFormat.AV_SAMPLE_FMT_S16, 
                                                                 FFmpegAudioStream.ToleranceSamples);

            // The input side uses the codec's own layout, format and rate; the output side uses
            // the presented values computed above.
            _swrCtx = NativeMethods.swr_alloc_set_opts(null, (long)_presentedChannelLayout, _presentationFormat, _presentedSampleRate, (long)codec->channel_layout, codec->sample_fmt, codec->sample_rate, 0, null);
            // A negative result from swr_init means the conversion cannot be set up, and it is
            // reported as an unsupported codec.
            if (NativeMethods.swr_init(_swrCtx) < 0)
                throw new InvalidMediaException(AssetStatus.UnsupportedCodec);
            _swrFrame = NativeMethods.av_frame_alloc();
            _channelPool = AllocFramePool();
        }

        public virtual AudioStreamInfo Info { get; private set; }

        private void ResetPending()
        {
            ClearPending();
        }

        public override void FlushBuffer(RationalTime newBegin)
        {
            // Pending data is dropped before the base flush, and the channel position becomes NaN
            // to mark it unknown.
            ClearPending();

            _channelPos = RationalTime.NaN;
            base.FlushBuffer(newBegin);
        }

        public override void EndOfStream()
        {
            // Pending data is cleared before delegating to the base class.
            ClearPending();
            base.EndOfStream();
        }

        public override RationalTime GetCurrentFrameBegin()
        {
            // The using block releases the head reference after reading; an empty buffer yields
            // NaN instead of a begin time.
            using (AudioFrameRef head = BufferHead)
                return head.Get() == null ? RationalTime.NaN : head.Get().Range.Begin; 
        }

        /// <param name="result"></param>
        public virtual void GetCurrentFrame(ref AudioFrameReference2 result)
        {
            // Copy out the current data
            using (AudioFrameRef head = BufferHead)
                result = new AudioFrameReference2(head.Get());
        }
        #endregion


        #region IDisposable
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Each release sits in a finally so later ones still run if an earlier one throws;
            // pending data goes before the base, and the base before the pool, frame and
            // resampler.
            if (disposing)
            {
                try
                {
                    ClearPending();
                }
                finally
                {
                    try
                    {
                        base.Dispose(true);
                    }
                    finally
                    {
                        try
                        {
                            _channelPool.Dispose();
                        }
                        finally
                        {
                            try
                            {
                                _swrFrame.Dispose();
                            }
                            finally
                            {
                                try
                                {
                                    _swrCtx.Dispose();
                                }
                                finally {}
                            }
                        }
                    }
                }
            }
            else
                base.Dispose(disposing);
        }
        #endregion
    }
}
