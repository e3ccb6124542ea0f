/*
 * Describes a decoded audio frame: an unmanaged pointer to its samples, the sample count, and the
 * format, channel layout and frequency needed to interpret those bytes.
 */
using Zaldaren.Replay.Model.Media;

namespace Zaldaren.Replay.Platform
{
    internal interface IAudioFrame : IFrame
    {
	    unsafe byte* Samples { get; }
	    int SampleCount { get; }
	    AudioSampleFormat SampleFormat { get; }
	    AudioChannelLayout ChannelLayout { get; }
	    int SampleFrequency { get; }
    }
}
