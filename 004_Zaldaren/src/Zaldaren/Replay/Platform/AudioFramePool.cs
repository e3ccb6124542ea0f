/*
 * Hands out pooled AudioFrame objects that all share the sample format, channel layout and sample
 * frequency fixed when the pool is built. CountedPool calls Create when it needs a new frame, and
 * the pool passes that call's collector on to the frame.
 */
using Zaldaren.Replay.Model;
using Zaldaren.Replay.Model.Media;

namespace Zaldaren.Replay.Platform
{
	internal class AudioFramePool : CountedPool<AudioFrame>
	{
		private readonly AudioSampleFormat sampleFormat;

		private readonly AudioChannelLayout channelLayout;

		private readonly int sampleFrequency;

		public AudioSampleFormat SampleFormat
		{
			get
			{
				return sampleFormat;
			}
		}

		public AudioChannelLayout ChannelLayout
		{
			get
			{
				return channelLayout;
			}
		}

		public int SampleFrequency
		{
			get
			{
				return sampleFrequency;
			}
		}

		/// <summary>
		/// The limit goes unchanged to CountedPool; the other three values are stored and reused
		/// for every frame this pool creates.
		/// </summary>
		public AudioFramePool(int limit, AudioSampleFormat sampleFormat, AudioChannelLayout channelLayout, int sampleFrequency)
			: base(limit)
		{
			this.sampleFormat = sampleFormat;
			this.channelLayout = channelLayout;
			this.sampleFrequency = sampleFrequency;
		}

		/// <summary>
		/// Every frame made here gets the same format, layout and frequency, so all frames from one
		/// pool are interchangeable.
		/// </summary>
		protected override AudioFrame Create(IPoolCountedCollector<AudioFrame> collector)
		{
			return new AudioFrame(collector, sampleFormat, channelLayout, sampleFrequency);
		}
	}
}
