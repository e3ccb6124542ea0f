/*
 * Wraps an FFmpeg stream pointer and adds activation, timing and format helpers on top of the
 * frame buffer. A stream starts discarded and decodes only after IsActive is set to true.
 * Deactivating it flushes both the queued frames and the codec's internal buffers. Timestamps are
 * converted with the stream's time_base in both directions. Dispose first deactivates the stream
 * and then releases the buffer.
 */
using FFmpeg.AutoGen;
using Zaldaren.Drawing;
using System;

namespace Zaldaren.Replay.Platform
{
	internal abstract partial class FFmpegStreamBase : BufferedFrameSource, IFFmpegStream
	{
		private readonly unsafe AVStream* avstream;

		unsafe public bool IsActive
		{
			get
			{
				// Any discard level below AVDISCARD_ALL counts as active.
				return this.avstream->discard < AVDiscard.AVDISCARD_ALL;
			}
			set
			{
				var discard = value ? AVDiscard.AVDISCARD_DEFAULT : AVDiscard.AVDISCARD_ALL;
				this.avstream->discard = discard;
				// Passing RationalTime.Zero resets the frame cursor to the start.
				if (!value) FlushBuffer(RationalTime.Zero); // Flush old frames to free up space
			}
		}

		unsafe public int Index
		{
			get { return this.avstream->index; }
		}

		public override unsafe void FlushBuffer(RationalTime newBegin)
		{
			base.FlushBuffer(newBegin);

			// Also resets the decoder's internal state, so frames buffered inside the codec are
			// dropped along with the queued ones.
			FFmpegInvoke.avcodec_flush_buffers(this.avstream->codec);
		}

		public string Name
		{
			get { return GetMetadata(FFmpegHelper.NameMetadataKey); }
		}

		unsafe public RationalTime FrameDuration
		{
			get
			{
				var frameRate = this.avstream->avg_frame_rate;
				// The frame duration is the inverse of the average frame rate; for example,
				// 30000/1001 fps gives 1001/30000 s, about 33.4 ms.
				return RationalTime.FromSeconds((Rational)frameRate.den / (Rational)frameRate.num);
			}
		}

		public FrameSize FrameSize { get; private set; }
		public System.Drawing.Size Size { get; private set; }
		public AspectRatio AspectRatio { get; private set; }
		public AspectRatio PixelAspectRatio { get; private set; }
		public AspectRatio ReportedPixelAspectRatio { get; private set; }
		public AVPixelFormat PixelFormat { get; private set; }
		
		public virtual unsafe RationalTime ToRationalTime(long avTimeStamp)
		{
			return FFmpegHelper.ToRationalTime(this.avstream->time_base, avTimeStamp);
		}

		public virtual unsafe long ToTimestamp(RationalTime position)
		{
			return FFmpegHelper.ToTimestamp(this.avstream->time_base, position);
		}

		public unsafe abstract int PumpPacket(AVPacket* packet);

		protected unsafe AVCodecContext* CodecContext
		{
			get { return avstream->codec; }
		}

		/// <summary>
		/// Palette and pseudo-palette formats are presented as ABGR when the format descriptor has
		/// an alpha flag and as BGR24 otherwise. Every other format is returned unchanged.
		/// </summary>
		protected static unsafe AVPixelFormat PresentedFormat(AVPixelFormat streamFormat)
		{
			var descriptor = FFmpegInvoke.av_pix_fmt_desc_get(streamFormat);
			if (descriptor != null && ((AV_PIX_FMT_FLAG.AV_PIX_FMT_FLAG_PAL | AV_PIX_FMT_FLAG.AV_PIX_FMT_FLAG_PSEUDOPAL) & descriptor->flags) != 0)
			{
				var desc = FFmpegInvoke.av_pix_fmt_desc_get(streamFormat);
				return ((desc != null) && ((AV_PIX_FMT_FLAG.AV_PIX_FMT_FLAG_ALPHA & desc->flags) != 0)) ? AVPixelFormat.AV_PIX_FMT_ABGR : AVPixelFormat.AV_PIX_FMT_BGR24;
			}
			else return streamFormat;
		}

		private void Disable()
		{
			IsActive = false;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				try
				{
					Disable();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else base.Dispose(false);
		}

		unsafe public FFmpegStreamBase(AVStream* stream)
		{
			this.avstream = stream;

			try
			{
				// The stream stays discarded, and so does no decoding, until IsActive is set.
				this.avstream->discard = AVDiscard.AVDISCARD_ALL;
			}
			catch
			{
				base.Dispose(true);
				throw;
			}
		}

		public unsafe RationalTime FrameTimeStamp(AVFrame* frame)
		{
			// Uses FFmpeg's best-effort timestamp and converts it with the stream time base.
			return ToRationalTime(FFmpegInvoke.av_frame_get_best_effort_timestamp(frame));
		}
	}
}
