using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Extensions.Logging;
using Zaldaren.Doubles.Diagnostics;
using Zaldaren.Video.Encoder.FFMpeg;

namespace Zaldaren.ClosedCaptionsEditor.Tools;

/// <summary>
/// Extracts a media file's sound with ffmpeg as the WAV that the speech detection and the
/// waveform read: 16-bit PCM, one channel, 16 kHz.
/// </summary>
internal sealed class AudioExtractor : IAudioExtractor
{
    private readonly IProcessFactory processFactory;
    private readonly ILogger logger;

    public AudioExtractor(IProcessFactory processFactory, ILogger logger)
    {
        this.processFactory = processFactory;
        this.logger = logger;
    }

    public bool ExtractWavAudioFromVideo(string videoInputPath, string audioOutputPath)
    {
        var startInfo = new ProcessStartInfo(FfmpegPaths.EncoderPathDefault,
            $"-y -v error -i \"{videoInputPath}\" -vn -acodec pcm_s16le -ac 1 -ar 16000 -f wav \"{audioOutputPath}\"")
        {
            UseShellExecute = false,
            CreateNoWindow = true,
        };

        try
        {
            using var process = processFactory.Create(startInfo);
            process.Start();
            process.WaitForExit();
            if (process.ExitCode == 0 && File.Exists(audioOutputPath))
            {
                return true;
            }

            logger.LogWarning("Audio extraction from {MediaFile} ended with exit code {ExitCode}", videoInputPath, process.ExitCode);
        }
        catch (Exception exception)
        {
            logger.LogError(exception, "Audio extraction from {MediaFile} failed", videoInputPath);
        }

        return false;
    }
}
