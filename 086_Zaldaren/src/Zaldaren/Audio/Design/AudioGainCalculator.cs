using System;
using System.Globalization;

using Zaldaren.Diagnostics;
using Zaldaren.Doubles.IO;
using Zaldaren.Video.Encoder;

using Microsoft.Extensions.Logging;

namespace Zaldaren.Audio.Design;

public class AudioGainCalculator : IAudioGainCalculator
{
    private readonly IFileSystem fileSystem;

    public AudioGainCalculator(IFileSystem fileSystem)
    {
        this.fileSystem = fileSystem;
    }

    /// <inheritdoc/>
    public double? CalculateGain(string audioFilePath) =>

        //The IEBUR128P_INTEGRATED_LOUDNESS value is already in LUFS format.
        //-23.0 LUFS is the standard EBU R128 Loudness target.
        //The formula is: NormalisationGain = -23.0 LUFS - IEBUR128P_INTEGRATED_LOUDNESS
        // The gain is the number to add to the EBUR128_I_INTEGRATED_LOUDNESS to achieve the target volume.
        GetEbur128PIntegratedLoudness(audioFilePath) is { } ebur128Loudness
            ? -23 - ebur128Loudness
            : null;

    // Use the EBUR128 filter from FFmpeg to extract normalisation loudness information
    // More information: https://ffmpeg.org/ffmpeg-filters.html#ebur128-1
    private double? GetEbur128PIntegratedLoudness(string audioFilePath)
    {
        using var ffMpeg = new FFMpegProcess();
        Loggers.Audio.LogInformation(
            "== AudioGainCalculator - Starting FFMpeg to read Ebur128 loudness information for {AudioFilePath} ==",
            audioFilePath);

        var normalisationOutputProcessor = new Ebur128FilterOutputProcessor();

        // Without the file FFmpeg is not run, and the processor's unset result makes the gain
        // null.
        if (fileSystem.FileExists(audioFilePath))
        {
            // Use FFmpeg to process the audio file and generate a null (discarded) output file along with the ebur128 output statistics in the error stream
            var arguments = string.Format(
                CultureInfo.InvariantCulture,
                "-y -vn -nostats -threads {0} -i \"{1}\" -filter_complex ebur128 -f null -",
                Environment.ProcessorCount,
                audioFilePath);

            ffMpeg.Run(
                arguments,
                normalisationOutputProcessor.OutputDataReceived,
                normalisationOutputProcessor.ErrorDataReceived);
        }

        return normalisationOutputProcessor.IntegratedLoudnessLUFS;
    }
}
