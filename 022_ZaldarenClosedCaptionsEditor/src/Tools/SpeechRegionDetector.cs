/*
 * Finds spans of speech in the extracted audio track by loudness. PcmWaveReader parses the header,
 * the samples are cut into 512-sample frames, and each frame's RMS level is stored along with a
 * histogram of levels. The 10th-percentile level becomes the silence threshold. A scan then opens
 * a region at a loud frame and closes it at the next quiet frame or after 6 seconds, dropping
 * regions under 0.2 seconds. Regions are returned as caption cues with empty text, and a missing
 * track or unreadable audio is logged and yields an empty list.
 */
using System.Linq;
using System.Buffers;
using System.Buffers.Binary;
using System.IO;
using System.Runtime.InteropServices;
using Zaldaren.ClosedCaptions;
using Zaldaren.ClosedCaptionsEditor.ViewModel;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;

namespace Zaldaren.ClosedCaptionsEditor.Tools;

internal sealed class SpeechRegionDetector : ISpeechRegionDetector
{
    /// <summary>
    /// This is 512 samples per frame, so at the required 16 kHz each frame lasts 0.032 s.
    /// </summary>
    private const int FrameWidth = 1024 / 2;
    private const int FrameByteCount = FrameWidth * sizeof(short);
    private const int AudioReadBufferSize = 64 * 1024;
    /// <summary>
    /// This is the RMS of a frame of -32768 samples, the largest level possible. The histogram has
    /// a bin for every level up to it, and the value still fits the ushort energies.
    /// </summary>
    private const int MaximumRms = 32768;
    private const double MaxRegionSizeSeconds = 6;
    private const double MinRegionSizeSeconds = .2;
    private const double SilencePercentile = .1;
    private readonly IAudioTrack audioTrack;
    private readonly ILogger logger;

    internal SpeechRegionDetector(IAudioTrack audioTrack, ILogger logger)
    {
        this.audioTrack = audioTrack;
        this.logger = logger;
    }

    public IEnumerable<ICaptionCue> DetectSpeechRegions()
    {
        if (!audioTrack.Exists)
        {
            logger.LogWarning("No audio track existed for speech-region detection");
            return [];
        }

        IReadOnlyList<SpeechRegion> regions;
        try
        {
            using var stream = OpenAudioStream(audioTrack.Path);
            var audio = PcmWaveReader.Read(stream);
            // A short data chunk makes ReadExactly throw EndOfStreamException, which is an
            // IOException and is caught by the filter below.
            regions = DetectSpeechRegions(stream, audio);
        }
        catch (Exception exception) when (exception is IOException or InvalidDataException)
        {
            logger.LogError(exception, "Speech-region detection could not read the extracted audio");
            return [];
        }

        logger.LogInformation("Detected {SpeechRegionCount} speech regions in audio", regions.Count);
        var result = new List<ICaptionCue>();
        result.AddRange(regions.Select(region => new CaptionCue(TimeSpan.FromSeconds(region.StartTimeSeconds),
                                                                TimeSpan.FromSeconds(region.EndTimeSeconds),
                                                                string.Empty)));
        return result.AsReadOnly();
    }

    /// <summary>
    /// Squares are summed in a long; e.g. samples 3 and -4 give an energy of 25, a mean of 12.5 and
    /// an RMS truncated to 3.
    /// </summary>
    internal static int CalculateRms(ReadOnlySpan<short> samples)
    {
        long energy = 0;
        foreach (var sample in samples)
        {
            energy += (long)sample * sample;
        }

        return (int)Math.Sqrt((double)energy / samples.Length);
    }

    /// <summary>
    /// Reads a percentile from a count histogram by interpolating between the values at the floor
    /// and ceiling of rank (valueCount - 1) * percent. With six values whose two smallest are 2 and
    /// 4, a 10% percentile gives rank 0.5 and 2 * 0.5 + 4 * 0.5 = 3. It throws if the histogram
    /// holds no more than upperIndex counts.
    /// </summary>
    internal static double CalculatePercentile(IReadOnlyList<int> histogram, int valueCount,
                                               double percent)
    {
        var zeroPercentIndex = (valueCount - 1) * percent;
        var lowerIndex = (int)Math.Floor(zeroPercentIndex);
        var upperIndex = (int)Math.Ceiling(zeroPercentIndex);

        var lowerPercentile = 0;
        var lowerFound = false;
        var cumulativeCount = 0;
        for (var index = 0; index < histogram.Count; index++)
        {
            cumulativeCount += histogram[index];

            if (!lowerFound && cumulativeCount > lowerIndex)
            {
                lowerPercentile = index;
                lowerFound = true;
            }

            if (cumulativeCount <= upperIndex)
                continue;

            return lowerIndex != upperIndex
                       ? lowerPercentile * (upperIndex - zeroPercentIndex)
                         + index * (zeroPercentIndex - lowerIndex)
                       : lowerPercentile;
        }

        throw new ArgumentOutOfRangeException(nameof(valueCount));
    }

    private static IReadOnlyList<SpeechRegion> DetectSpeechRegions(Stream stream, PcmWaveData audio)
    {
        // Integer division drops any partial final second: 40,000 samples at 16 kHz become 32,000,
        // which is 62 whole frames. Audio under one second yields no frames and no regions.
        var sampleCount = audio.SampleCount / audio.SampleRate * audio.SampleRate;
        var frameCount = sampleCount / FrameWidth;
        if (frameCount == 0)
            return [];

        var energies = new ushort[frameCount];
        var histogram = new int[MaximumRms + 1];
        // A rented array can be longer than requested, so only its first FrameByteCount bytes are
        // used; the finally block returns the array even if a read throws.
        var frameBuffer = ArrayPool<byte>.Shared.Rent(FrameByteCount);
        try
        {
            stream.Position = audio.DataOffset;
            for (var frameIndex = 0; frameIndex < frameCount; frameIndex++)
            {
                var frameBytes = frameBuffer.AsSpan(0, FrameByteCount);
                stream.ReadExactly(frameBytes);
                var rms = CalculateRms(MemoryMarshal.Cast<byte, short>(frameBytes));
                energies[frameIndex] = (ushort)rms;
                histogram[rms]++;
            }
        }
        finally
        {
            ArrayPool<byte>.Shared.Return(frameBuffer);
        }

        return DetectSpeechRegions(energies, histogram, FrameWidth / (double)audio.SampleRate);
    }

    private static IReadOnlyList<SpeechRegion> DetectSpeechRegions(
        IReadOnlyList<ushort> energies,
        IReadOnlyList<int> histogram, double chunkDurationSeconds)
    {
        // Frames at or below this level, including ties, count as silent.
        var silenceThreshold = CalculatePercentile(histogram, energies.Count, SilencePercentile);

        var ranges = new List<SpeechRegion>();
        double? startTimeSeconds = null;
        for (var index = 0; index < energies.Count; index++)
        {
            var currentTimeSeconds = index * chunkDurationSeconds;
            var isSilent = energies[index] <= silenceThreshold;

            // A start time of exactly 0 counts as a start, so speech beginning in the very
            // first frame opens a region there.
            var hasStartTime = startTimeSeconds.HasValue;
            // With 0.032 s frames, a region needs at least 7 frames (0.224 s) to pass the 0.2 s
            // minimum. The frame that closes a region becomes its end and does not start a new one
            // even if it is loud, so the next region opens at a later loud frame.
            if (hasStartTime && (currentTimeSeconds - startTimeSeconds.Value >= MaxRegionSizeSeconds || isSilent))
            {
                // Regions shorter than 0.2 s are dropped. A region still open at the last frame is
                // added after the loop.
                if (currentTimeSeconds - startTimeSeconds.Value >= MinRegionSizeSeconds)
                    ranges.Add(new SpeechRegion(startTimeSeconds.Value, currentTimeSeconds));

                startTimeSeconds = null;
            }
            else if (!hasStartTime && !isSilent)
            {
                startTimeSeconds = currentTimeSeconds;
            }
        }

        if (startTimeSeconds.HasValue)
        {
            // The end used is the end of the last frame, not its start.
            var endTimeSeconds = energies.Count * chunkDurationSeconds;
            if (endTimeSeconds - startTimeSeconds.Value >= MinRegionSizeSeconds)
                ranges.Add(new SpeechRegion(startTimeSeconds.Value, endTimeSeconds));
        }

        return ranges;
    }

    /// <summary>
    /// UnauthorizedAccessException is not an IOException, so both kinds are wrapped in one
    /// IOException carrying the path, which the caller's filter then catches.
    /// </summary>
    private static FileStream OpenAudioStream(string path)
    {
        try
        {
            return new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read,
                                  AudioReadBufferSize, FileOptions.SequentialScan);
        }
        catch (Exception exception) when (exception is IOException or UnauthorizedAccessException)
        {
            throw new IOException("The extracted audio file could not be read.", exception)
            {
                Data = { ["path"] = path }
            };
        }
    }
}
