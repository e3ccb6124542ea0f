/*
 * Writes video and audio streams into a single FFmpeg output. The mux owns a format context and
 * separate lists of VideoStream and AudioStream objects, and callers pick a stream by its index in
 * one of those lists. PutVideoFrame and PutAudioFrame pass the mux itself to the stream as the
 * IFFmpegPacketWriter, so encoded packets go back through the mux. Video streams stamp frames in
 * units of their stream time_base, either once per given range or repeated at a fixed interval up
 * to a range end. Disposal closes the output first and then releases owned objects in nested
 * try/finally blocks, so one failure does not skip the rest.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using Zaldaren.Replay.Model;
using Zaldaren.Replay.Model.Media;
using Zaldaren.Replay.Model.Media.Encoder;
using FFmpeg.AutoGen;
using Interop;

namespace Zaldaren.Replay.Platform
{
	internal partial class FFmpegMux : ReferenceCounted, IMux, IFFmpegPacketWriter
	{
		internal abstract partial class Stream : IDisposable
		{
			protected unsafe AVCodec* codec;

			/// <summary>
			/// Disposed only after ReleaseStream has run, even when ReleaseStream throws.
			/// </summary>
			protected readonly AutoCritSec streamCritSec;

			protected unsafe AVStream* stream;

			protected unsafe AVDictionary* openOptions;

			/// <summary>
			/// Read by Flush; while it is false, Flush writes a placeholder frame.
			/// </summary>
			protected bool anyFrames;

			/// <summary>
			/// The name is stored as stream metadata under FFmpegHelper.NameMetadataKey, so it is
			/// whatever that entry holds.
			/// </summary>
			public string Name => GetMetadata(FFmpegHelper.NameMetadataKey);

			/// <summary>
			/// When anyFrames is false at flush time, this writes one empty frame, so a stream that
			/// received nothing still gets a frame; otherwise it does nothing.
			/// </summary>
			public virtual void Flush(IFFmpegPacketWriter writer)
			{
				if (!anyFrames)
				{
					PutEmptyFrame(writer);
				}
			}

			/// <summary>
			/// Dereferences stream, so it must not be read before stream is set.
			/// </summary>
			protected unsafe AVCodecContext* CodecContext => stream->codec;

			protected unsafe AVCodec* Codec => codec;

			protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
			{
				if (disposing)
				{
					try
					{
						ReleaseStream();
					}
					finally
					{
						streamCritSec.Dispose();
					}
				}
			}

			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}

			/// <summary>
			/// Each subclass decides what placeholder frame Flush writes.
			/// </summary>
			protected abstract void PutEmptyFrame(IFFmpegPacketWriter writer);
		}

		internal partial class VideoStream : Stream
		{
			private readonly Scaler scaler;

			private readonly AutoAVFrame frame;

			private readonly AutoAVPicture picture;

			private readonly VideoStreamHandle planeStream;

			private readonly VideoFramePool framePool;

			private readonly PlaneAsGrayVideoFramePool planeFramePool;

			private readonly Scaler planeScaler;

			/// <summary>
			/// The placeholder that PutEmptyFrame encodes for a video stream.
			/// </summary>
			private readonly FrameView emptyFrame;

			private RationalTime frameInterval;

			/// <summary>
			/// Persists between calls, so PutFramesUntil resumes from the time where the previous
			/// call stopped.
			/// </summary>
			private RationalTime nextFrameTime;

			/// <summary>
			/// The main stream is opened first, and the extra stream held by planeStream is opened
			/// only when that handle's op_Implicit check passes.
			/// </summary>
			public override void Open()
			{
				base.Open();
				if (planeStream.op_Implicit() != null)
				{
					planeStream.op_MemberSelection().Open();
				}
			}

			protected override void PutEmptyFrame(IFFmpegPacketWriter writer)
			{
				PutFrame(emptyFrame.Get(), writer);
			}

			/// <summary>
			/// Maps the enum to the preset strings passed to the encoder; any value that is not
			/// listed throws ArgumentOutOfRangeException.
			/// </summary>
			private static string GetPresetName(H264Preset preset)
			{
				switch (preset)
				{
				case H264Preset.UltraFast:
					return "ultrafast";
				case H264Preset.SuperFast:
					return "superfast";
				case H264Preset.VeryFast:
					return "veryfast";
				case H264Preset.Faster:
					return "faster";
				case H264Preset.Fast:
					return "fast";
				case H264Preset.Medium:
					return "medium";
				case H264Preset.Slow:
					return "slow";
				case H264Preset.Slower:
					return "slower";
				case H264Preset.VerySlow:
					return "veryslow";
				default:
					throw new ArgumentOutOfRangeException("preset");
				}
			}

			/// <summary>
			/// Returns the H.264 profile_idc numbers for Baseline, Main and High; other values
			/// throw.
			/// </summary>
			private static int GetProfileId(H264Profile profile)
			{
				switch (profile)
				{
				case H264Profile.Baseline:
					return 66;
				case H264Profile.Main:
					return 77;
				case H264Profile.High:
					return 100;
				default:
					throw new ArgumentOutOfRangeException("profile");
				}
			}

			private static string GetProfileName(H264Profile profile)
			{
				switch (profile)
				{
				case H264Profile.Baseline:
					return "baseline";
				case H264Profile.Main:
					return "main";
				case H264Profile.High:
					return "high";
				default:
					throw new ArgumentOutOfRangeException("profile");
				}
			}

			/// <summary>
			/// Encodes the current frame once for the given range and then advances pts by the
			/// range's duration. A pts of 0 means the timestamp has not been set yet, so the range
			/// begin is used.
			/// </summary>
			private unsafe void PutFrameInRange(RationalTimeRange range, IFFmpegPacketWriter writer)
			{
				// Because 0 is taken as unset, a frame whose real time is 0 simply gets Begin
				// converted again.
				if (frame.get()->pts == 0)
				{
					RationalTime begin = range.Begin;
					long num = FFmpegHelper.ToTimestamp(stream->time_base, begin);
					frame.get()->pts = num;
				}
				EncodeFrame(writer);
				RationalTime duration = range.Duration;
				long num2 = frame.get()->pts;
				long timestamp = FFmpegHelper.ToTimestamp(stream->time_base, duration);
				// After the encode, pts moves by the duration converted to time_base units; for
				// example, a duration that converts to 3000 moves pts from 90000 to 93000.
				frame.get()->pts = num2 + timestamp;
			}

			/// <summary>
			/// Encodes the same frame data repeatedly, once every frameInterval, until
			/// nextFrameTime reaches the range end. With an interval of 1/30 s, a nextFrameTime of
			/// 0 and an end of 1/10 s, frames go out at 0, 1/30 and 2/30; the loop stops at 3/30
			/// because the test is strictly less than.
			/// </summary>
			private unsafe void PutFramesUntil(RationalTimeRange range, IFFmpegPacketWriter writer)
			{
				RationalTime end = range.End;
				while (nextFrameTime < end)
				{
					frame.get()->pts = FFmpegHelper.ToTimestamp(stream->time_base, nextFrameTime);
					EncodeFrame(writer);
					RationalTime val = nextFrameTime + frameInterval;
					nextFrameTime = val;
					end = range.End;
				}
			}

			/// <summary>
			/// Disposes the base first, then the members in reverse order of declaration; each step
			/// sits in a finally block so that a throwing Dispose still lets the others run.
			/// </summary>
			protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
			{
				if (disposing)
				{
					try
					{
						base.Dispose(true);
					}
					finally
					{
						try
						{
							emptyFrame.Dispose();
						}
						finally
						{
							try
							{
								planeScaler.Dispose();
							}
							finally
							{
								try
								{
									planeFramePool.Dispose();
								}
								finally
								{
									try
									{
										framePool.Dispose();
									}
									finally
									{
										try
										{
											planeStream.Dispose();
										}
										finally
										{
											try
											{
												picture.Dispose();
											}
											finally
											{
												try
												{
													frame.Dispose();
												}
												finally
												{
													scaler.Dispose();
												}
											}
										}
									}
								}
							}
						}
					}
				}
				else
				{
					base.Dispose(false);
				}
			}
		}

		private partial class AudioStream : Stream
		{
			/// <summary>
			/// Set to 20 ms in the static constructor.
			/// </summary>
			private static readonly RationalTime defaultFrameDuration;

			private readonly AutoSwrContext resampler;

			private long nextTimestamp;

			private readonly AutoByteBuffer sampleBuffer;

			private readonly AutoByteBuffer frameBuffer;

			private int bufferedSamples;

			private RationalTime bufferTime;

			private AudioSampleFormat inputSampleFormat;

			private AudioChannelLayout inputChannelLayout;

			private int inputSampleFrequency;

			private long inputSamples;

			private long outputSamples;

			private readonly AudioFramePoolHandle framePool;

			private readonly PartialAudioFramePool partialFramePool;

			/// <summary>
			/// Computes the bytes in one sample across all channels, opens the stream, and then
			/// sizes frameBuffer for one more than the codec's frame_size. For 16-bit stereo with a
			/// frame_size of 1024, that is 2 × 2 = 4 bytes, and 1025 × 4 = 4100 bytes.
			/// </summary>
			public override unsafe void Open()
			{
				int val = ffmpeg.av_get_bytes_per_sample((AVSampleFormat)CodecContext->sample_fmt) * CodecContext->channels;
				base.Open();
				frameBuffer.resize((CodecContext->frame_size + 1) * val);
			}

			/// <summary>
			/// Read directly from the codec context; GetAudioFrameSize returns it for a stream
			/// index.
			/// </summary>
			public unsafe int FrameSize => CodecContext->frame_size;

			/// <summary>
			/// Builds a short-lived pool fixed to S16 mono at 8000 Hz, takes a single frame from
			/// it, gives the frame a zero range and a size of 4, and writes it. The frame reference
			/// and then the pool are disposed in finally blocks, so both are released even if
			/// PutFrame throws.
			/// </summary>
			protected override void PutEmptyFrame(IFFmpegPacketWriter writer)
			{
				AudioFramePool audioFramePool = new AudioFramePool(0, AudioSampleFormat.S16, AudioChannelLayout.Mono, 8000);
				try
				{
					AudioFrameRef frameRef = new AudioFrameRef(audioFramePool.Allocate());
					try
					{
						frameRef.Get().Range = RationalTimeRange.Zero;
						frameRef.Get().Resize(4);
						PutFrame(frameRef.Get(), writer);
					}
					finally
					{
						frameRef.Dispose();
					}
				}
				finally
				{
					audioFramePool.Dispose();
				}
			}

			/// <summary>
			/// Same chained disposal as the video stream: base first, then the members in reverse
			/// order of declaration.
			/// </summary>
			protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
			{
				if (disposing)
				{
					try
					{
						base.Dispose(true);
					}
					finally
					{
						try
						{
							partialFramePool.Dispose();
						}
						finally
						{
							try
							{
								framePool.Dispose();
							}
							finally
							{
								try
								{
									frameBuffer.Dispose();
								}
								finally
								{
									try
									{
										sampleBuffer.Dispose();
									}
									finally
									{
										resampler.Dispose();
									}
								}
							}
						}
					}
				}
				else
				{
					base.Dispose(false);
				}
			}

			static AudioStream()
			{
				defaultFrameDuration = RationalTime.FromMilliseconds((Rational)20);
			}
		}

		private readonly AutoTargetAVFormatContext formatContext;

		private readonly List<VideoStream> videoStreams;

		private readonly List<AudioStream> audioStreams;

		private readonly AutoCritSec critSec;

		/// <summary>
		/// Indexes into audioStreams, so an index out of range throws ArgumentOutOfRangeException
		/// from the List indexer.
		/// </summary>
		public virtual int GetAudioFrameSize(int audioStreamIndex)
		{
			return audioStreams[audioStreamIndex].FrameSize;
		}

		public virtual int VideoStreamCount
		{
			get
			{
				return videoStreams.Count;
			}
		}

		public virtual int AudioStreamCount
		{
			get
			{
				return audioStreams.Count;
			}
		}

		public virtual string VideoStreamName(int videoStreamIndex)
		{
			return videoStreams[videoStreamIndex].Name;
		}

		public virtual string AudioStreamName(int audioStreamIndex)
		{
			return audioStreams[audioStreamIndex].Name;
		}

		/// <summary>
		/// Passes the mux as the packet writer so the stream's packets come back through this
		/// object.
		/// </summary>
		public virtual void PutVideoFrame(int videoStreamIndex, IVideoFrame frame)
		{
			videoStreams[videoStreamIndex].PutFrame(frame, this);
		}

		public virtual void PutAudioFrame(int audioStreamIndex, IAudioFrame frame)
		{
			audioStreams[audioStreamIndex].PutFrame(frame, this);
		}

		/// <summary>
		/// Only Aac and Flac are mapped; any other codec throws EncoderException with
		/// EncoderStatus.Undefined and an invariant-culture message.
		/// </summary>
		private static AVCodecID GetCodecId(AudioCodec codec)
		{
			switch (codec)
			{
			case AudioCodec.Aac:
				return AVCodecID.AV_CODEC_ID_AAC;
			case AudioCodec.Flac:
				return AVCodecID.AV_CODEC_ID_FLAC;
			default:
				throw new EncoderException(EncoderStatus.Undefined, string.Format(CultureInfo.InvariantCulture, "Could not find ID for codec {0}", codec));
			}
		}

		/// <summary>
		/// Only Mpeg2 and H264 are mapped; other values fail the same way as the audio overload.
		/// </summary>
		private static AVCodecID GetCodecId(VideoCodec codec)
		{
			switch (codec)
			{
			case VideoCodec.Mpeg2:
				return AVCodecID.AV_CODEC_ID_MPEG2VIDEO;
			case VideoCodec.H264:
				return AVCodecID.AV_CODEC_ID_H264;
			default:
				throw new EncoderException(EncoderStatus.Undefined, string.Format(CultureInfo.InvariantCulture, "Could not find ID for codec {0}", codec));
			}
		}

		/// <summary>
		/// CloseOutput runs before anything is released, then base, critSec and formatContext
		/// follow in finally blocks so that each runs even if an earlier step throws.
		/// </summary>
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				try
				{
					CloseOutput();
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
							critSec.Dispose();
						}
						finally
						{
							formatContext.Dispose();
						}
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
