namespace Zaldaren.Video.Encoder.MediaInfo
{
    using System.Globalization;
    using Zaldaren.Video.Encoder.FFProbe.Xml;

    /// <summary>
    /// An audio stream of a probed file. A value ffprobe did not report reads as 0.
    /// </summary>
    public sealed class AudioStreamInfo : StreamInfoBase
    {
        public override StreamTypeEnum StreamType => StreamTypeEnum.Audio;

        public int NumberOfChannels => Stream.channelsSpecified ? Stream.channels : 0;

        /// <summary>
        /// Bits per second.
        /// </summary>
        public int BitRate => Stream.bit_rateSpecified ? Stream.bit_rate : 0;

        /// <summary>
        /// Samples per second (Hz).
        /// </summary>
        public int SamplingFrequency => Stream.sample_rateSpecified ? Stream.sample_rate : 0;

        public AudioStreamInfo(streamType streamType) : base(streamType, "audio")
        {
        }

        public override string ToString()
        {
            return string.Format(
                CultureInfo.CurrentCulture,
                "Audio Stream: Channels {0}, SamplingFrequency {1}, Encoder {2}",
                NumberOfChannels,
                SamplingFrequency,
                Encoder);
        }
    }
}
