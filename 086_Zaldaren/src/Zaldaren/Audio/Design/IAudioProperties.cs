/*
 * Declares an audio file's properties: validity and MP3 flags, file names, size, channel count,
 * sample rate, bits, data size and starting point, sample count, and duration.
 */
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Audio.Design
{
    public interface IAudioProperties : IXElementCreator
    {
        bool IsValid { get; set; }
        bool IsMp3 { get; set; }
        string Filename { get; set; }
        string OriginalFile { get; set; }
        uint FileSize { get; set; }
        ushort Channels { get; set; }
        uint SamplesPerSecond { get; set; }
        ushort Bits { get; set; }
        uint DataSize { get; set; }
        uint DataStartingPoint { get; set; }
        long SampleCount { get; set; }
        float Duration { get; set; }
        /// <summary>
        /// DurationInSeconds is get-only, unlike Duration, so it can be read but not assigned
        /// through this interface.
        /// </summary>
        float DurationInSeconds { get; }
        bool HasBetxChunk { get; set; }
        bool CanChangeRecordingSettings { get; set; }
    }
}
