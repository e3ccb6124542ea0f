using FFmpeg.AutoGen;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using Zaldaren.Drawing;
using Zaldaren.Replay.Model.Media;

namespace Zaldaren.Replay.Platform
{
    /// <summary>
    /// Base for FFmpeg-backed streams. A stream starts inactive, and the AVStream discard flag is
    /// the only record of whether it is active, so IsActive and the demuxer's packet dropping
    /// always agree.
    /// </summary>
    unsafe internal abstract class FFmpegStream : FrameBuffer, IFFmpegStream
    {
        /// <summary>
        /// Wraps the stream, which stays inactive until it is requested.
        /// </summary>
        /// <param name="stream">The underlying stream</param>
        public FFmpegStream(AVStream* stream)
        {
            _stream = stream;
            bool gotIt = false;

            // The constructor creates no object for the caller until it returns, so if this write
            // throws, the base frame buffer is disposed here rather than leaked.
            try
            {
                // Start fully discarded so the demuxer drops this stream's packets until a
                // consumer sets IsActive.
                _stream->discard = AVDiscard.AVDISCARD_ALL;
                gotIt = true;
            }
            finally
            {
                if (!gotIt)
                    base.Dispose(true);
            }
        }

        #region IFFmpegStream
        /// <summary>
        /// A flag indicating whether or not this stream is active. Inactive streams are not decoded, thus
        /// improving performance when only specific media are of interest.
        /// </summary>
        public bool IsActive
        {
            // Any discard level below AVDISCARD_ALL counts as active, not only AVDISCARD_DEFAULT.
            get { return _stream->discard < AVDiscard.AVDISCARD_ALL; }
            set 
            {
                _stream->discard = (value ? AVDiscard.AVDISCARD_DEFAULT : AVDiscard.AVDISCARD_ALL);

                // Deactivating drops buffered frames and decoder state, so reactivating cannot
                // return frames from before the pause.
                if (!value)
                    FlushBuffer(RationalTime.Zero);
            }
        }

        /// <summary>
        /// Returns the index of this stream within the set of streams in the media file.
        /// </summary>
        public int Index
        {
            get { return _stream->index; }
        }

        /// <summary>
        /// Return the next packet to associate with this stream.
        /// </summary>
        /// <param name="packet">The packet to fill</param>
        /// <returns>non-negative if successful or AVERROR_EOF if the end of the stream has been reached.</returns>
        public abstract int PumpPacket(AVPacket* packet);


        /// <summary>
        /// Trash all packets in the output buffer, ready to receive new packets in PumpPacket.
        /// </summary>
        public override void FlushBuffer(RationalTime newBegin)
        {
            // Both the frame buffer and the codec's internal buffers are cleared, so frames
            // decoded before the flush cannot come out after it.
            base.FlushBuffer(newBegin);
            NativeMethods.avcodec_flush_buffers(_stream->codec);
        }

        /// <summary>
        /// Returns the name associated with this stream or null if none available.
        /// </summary>
        public string Name
        {
            get { return GetMetadata(FFmpegHelper.NameMetadataKey); }
        }

        /// <summary>
        /// The common duration of each video frame from this stream.
        /// </summary>
        public RationalTime FrameDuration
        {
            get
            {
                Rational framerate = _stream->r_frame_rate;
                return RationalTime.FromSeconds(1 / framerate);
            }
        }



        public FrameSize FrameSize { get; private set; }

        /// <summary>
        /// The size of each frame as they are reported from the decoder of this stream. Does not account for pixel
        /// aspect ratio.
        /// </summary>
        public Size Size { get; private set; }

        public AspectRatio AspectRatio { get; private set; }

        /// <summary>
        /// The pixel aspect ratio reported from the decoder of this stream.
        /// </summary>
        public AspectRatio PixelAspectRatio { get; private set; }
        
        /// <summary>
        /// The pixel aspect ratio reported from the demuxer of this stream or <see cref="AspectRatio.Same"/> if not reported.
        /// </summary>
        public AspectRatio ReportedPixelAspectRatio { get; private set; }


        /// <summary>
        /// The pixel format of the video stream.
        /// </summary>
        public AVPixelFormat PixelFormat { get; private set; }

        /// <summary>
        /// Uses FFmpeg's best-effort timestamp rather than the raw pts, then converts it through
        /// this stream's time base.
        /// </summary>
        public RationalTime FrameTimeStamp(AVFrame* frame)
        {
            return ToRationalTime(NativeMethods.av_frame_get_best_effort_timestamp(frame));
        }

        /// <summary>
        /// Converts the specified presentation timestamp into a rational time-as-represented from the current media file.
        /// </summary>
        /// <param name="avTimeStamp"></param>
        /// <returns></returns>
        public virtual RationalTime ToRationalTime(long avTimeStamp)
        {
            // Timestamps are in units of this stream's time_base, which can differ between
            // streams, so only pass timestamps from this stream. With a time base of 1/90000, a
            // timestamp of 180000 is two seconds.
            return FFmpegHelper.ToRationalTime(_stream->time_base, avTimeStamp);
        }


        /// <summary>
        /// Converts the specified rational time into a presentation timestamp of the current media file.
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        public virtual long ToTimestamp(RationalTime position)
        {
            return FFmpegHelper.ToTimestamp(_stream->time_base, position);
        }

        #endregion

        /* Accessors */

        /// <summary>
        /// Accessor of the internal <c>AVCodecContext</c> operating the underlying stream.
        /// </summary>
        protected AVCodecContext* CodecContext
        {
            get { return _stream->codec; }
        }

        /// <summary>
        /// The underlying stream at the center of this media stream.
        /// </summary>
        private AVStream* _stream;

        /// <summary>
        /// Given the decoded pixel format of a stream finds the correct presented pixel-format to consumers of this
        /// library. In cases where the pixel-format is directly supported by the drawing surfaces
        /// this is merely a 1:1 mapping, but palette-based pixel-formats require a presentation translation.
        /// </summary>
        /// <param name="streamFormat">The decoded pixel format</param>
        /// <returns></returns>
        static protected AVPixelFormat PresentedFormat(AVPixelFormat streamFormat)
        {
            // Only palette-based formats need a translation
            var streamFormatDesc = NativeMethods.av_pix_fmt_desc_get(streamFormat);
            // An unknown format (no descriptor) and any format that is neither paletted nor
            // pseudo-paletted pass through unchanged.
            if (streamFormatDesc == null || ((streamFormatDesc->flags & AVPixFmtFlags.PseudoPaletted) == 0 && (streamFormatDesc->flags & AVPixFmtFlags.Paletted) == 0))
                return streamFormat;

            // Palettes with alpha keep an alpha channel
            var presentationFormatDesc = NativeMethods.av_pix_fmt_desc_get(streamFormat);
            return (presentationFormatDesc != null && (presentationFormatDesc->flags & AVPixFmtFlags.Alpha) != 0 ? AVPixelFormat.AV_PIX_FMT_ABGR : AVPixelFormat.AV_PIX_FMT_BGR24);
        }

        /// <summary>
        /// Deactivating first flushes the buffer and codec while both still exist. The finally
        /// block still disposes the base if that flush throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    IsActive = false;
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
                base.Dispose(disposing);
        }

    }
}
