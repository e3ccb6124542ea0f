using System;

namespace Zaldaren.Replay.Model.Media
{
    /// <summary>
    /// The rate, channels and sample format of one audio stream; two are equal when all are.
    /// </summary>
    [Serializable]
    public sealed class AudioStreamInfo : IEquatable<AudioStreamInfo>
    {
        public AudioStreamInfo(int sampleRate, int channelCount, AudioSampleFormat sampleFormat)
        {
            SampleRate = sampleRate;
            ChannelCount = channelCount;
            SampleFormat = sampleFormat;
        }

        public int SampleRate { get; }

        public int ChannelCount { get; }

        public AudioSampleFormat SampleFormat { get; }

        public bool Equals(AudioStreamInfo other)
        {
            return other != null && SampleRate == other.SampleRate && ChannelCount == other.ChannelCount
                && SampleFormat == other.SampleFormat;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as AudioStreamInfo);
        }

        public override int GetHashCode()
        {
            return (SampleRate * 31 + ChannelCount) * 31 + (int)SampleFormat;
        }
    }
}
