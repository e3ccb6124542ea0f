/*
 * Presents a window of another audio frame as a frame of its own, made of sampleCount samples that
 * start sampleOffset samples into the original. It keeps a counted reference to the original, so
 * the original lives as long as the view holds it. Format, layout, frequency and Range all come
 * from the original frame, and Deallocate drops the reference before the frame goes back to its
 * pool.
 */
using System.Runtime.InteropServices;
using Zaldaren.Replay.Model;
using Zaldaren.Replay.Model.Media;
using FFmpeg.AutoGen;

namespace Zaldaren.Replay.Platform
{
	internal sealed partial class PartialAudioFrame : PoolCounted<PartialAudioFrame>, IAudioFrame
	{
		private int sampleOffset;

		private int sampleCount;

		/// <summary>
		/// A reference-counted holder: setting a new frame raises that frame's count and lowers the
		/// old one's.
		/// </summary>
		private readonly AudioFrameReference2 original;

		public IAudioFrame Original
		{
			get
			{
				return original.Get();
			}
			set
			{
				// Assigning the same frame again does nothing, and assigning null releases the
				// current one.
				original.Reset(value);
			}
		}

		public int SampleOffset
		{
			get
			{
				return sampleOffset;
			}
			set
			{
				sampleOffset = value;
			}
		}

		/// <summary>
		/// The byte offset equals sampleOffset times channels times bytes per sample; for 16-bit
		/// stereo that is 4 bytes per sample, so an offset of 256 points 1024 bytes into the
		/// original.
		/// </summary>
		public unsafe byte* Samples
		{
			get
			{
				IAudioFrame frame = original.Get();
				int bytesPerFrame = ffmpeg.av_get_channel_layout_nb_channels((ulong)frame.ChannelLayout) * ffmpeg.av_get_bytes_per_sample((AVSampleFormat)frame.SampleFormat);
				return frame.Samples + sampleOffset * bytesPerFrame;
			}
		}

		public int SampleCount
		{
			get
			{
				return sampleCount;
			}
			set
			{
				sampleCount = value;
			}
		}

		public AudioSampleFormat SampleFormat => original.Get().SampleFormat;

		public AudioChannelLayout ChannelLayout => original.Get().ChannelLayout;

		public int SampleFrequency
		{
			get
			{
				return original.Get().SampleFrequency;
			}
		}

		/// <summary>
		/// Returns the original's full range unchanged; it is not adjusted for SampleOffset or
		/// SampleCount.
		/// </summary>
		public RationalTimeRange Range
		{
			get
			{
				return original.Get().Range;
			}
		}

		/// <summary>
		/// The reference to the original is released first, so a frame returned to the pool does
		/// not keep its source alive.
		/// </summary>
		protected sealed override void Deallocate()
		{
			original.Reset();
			base.Deallocate();
		}

		protected sealed override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					base.Dispose(true);
				}
				finally
				{
					original.Dispose();
				}
			}
			else
			{
				base.Dispose(false);
			}
		}
	}
}
