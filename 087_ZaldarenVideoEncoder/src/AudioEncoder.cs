using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Zaldaren.IO;
using Zaldaren.Runtime.InteropServices;
using Microsoft.Extensions.Logging;

namespace Zaldaren.Video.Encoder;

/// <summary>
/// Runs FFmpeg for audio-only jobs: caption-compatible WAV output with progress reports, and
/// joining clips into one MP3.
/// </summary>
public sealed class AudioEncoder : FfmpegEncoderBase
{
    private const int FFMPEG_EXITCODE_OK = 0;

    //Have to use this codec (and rate and channel) to match what the captions get encoded with
    private const int DALRETRO_COMPAT_Rate = 22050;

    private const int DALRETRO_COMPAT_Channels = 1;
    private const string DALRETRO_COMPAT_Codec = "pcm_s16le";

    /// <summary>
    /// Matches FFmpeg's periodic stderr status line; the "time" group is how far encoding has got
    /// and drives the progress percentage.
    /// </summary>
    private static readonly Regex ProgressRegex = new Regex(
        @"size=[ \t]+(?<size>[0-9]*)(?<sizeUnits>[a-zA-Z]+) time=(?:[ \t]+)?(?<time>[0-9]+:[0-9]+:[0-9\.]+) bitrate=[ \t]+(?<bitrate>[0-9\.]+)(?<bitrateUnits>[a-zA-Z]+/s)",
        RegexOptions.Compiled);

    /// <summary>
    /// Reads the "Duration: hh:mm:ss.xx," header FFmpeg prints before encoding begins.
    /// </summary>
    private static readonly Regex DurationRegex = new Regex(@"[D|d]uration:.(?<duration>[0-9:.]+),",
        RegexOptions.Compiled);

    public AudioEncoder(string? sourceFile = null) : base(sourceFile)
    {
    }

    private static string? GetShortPathName(string path)
        => kernel32.GetShortPathName(path, true);

    /// <summary>
    /// Returns false when FFmpeg cannot be started or exits non-zero. The frequency is cast to
    /// ushort, so it must lie between 0 and 65535.
    /// </summary>
    public bool GenerateDalretroWav(string outputWavFile, int frequency = DALRETRO_COMPAT_Rate)
    {
        //If it fails, we need to make sure the next time it runs that the output file is
        //empty
        using (var mainProcess = GetFfmpegProcess())
        {
            // The null-forgiving operator assumes the source has a short path; a null here reaches
            // the EncodeStringBuilder constructor, which throws.
            var sInSourceFile = GetShortPathName(SourceFile)!;

            // Get this files path with the Dos 8 stuff (the website says this code is cross plat friendly?)

            // create the empty output file
            using (var fs = File.Create(outputWavFile))
            {
                fs.Close();
            }

            var outputWav = GetShortPathName(outputWavFile);
            // Only the directory part is shortened; the long file name is kept, because the file
            // itself is deleted before FFmpeg runs.
            outputWav = Path.Combine(GetShortPathName(Path.GetDirectoryName(outputWav)!), Path.GetFileName(outputWavFile));

            //cleanup the output file
            if (File.Exists(outputWavFile))
            {
                try
                {
                    // A failed delete is ignored; FFmpeg is run with -y, so it overwrites a
                    // leftover file anyway.
                    File.Delete(outputWavFile);
                }
                catch
                {
                }
            }

            // Falls back to the long path when the short-name lookup returns an empty string.
            if (outputWav == string.Empty)
            {
                outputWav = outputWavFile;
            }

            mainProcess.StartInfo.Arguments = new EncodeStringBuilder(sInSourceFile, outputWav!)
            {
                NumberOfAudioChannels = DALRETRO_COMPAT_Channels,
                AudioSamplingRateInHz = (ushort)frequency,
                AudioCodec = DALRETRO_COMPAT_Codec
            }.ToString();

            mainProcess.StartInfo.RedirectStandardInput = true;

            bool encodingStarted = false;
            bool success = true;
            var ffmpegStartupInfo = new StringBuilder();
            var fileDuration = new TimeSpan(0);

            // Runs on a thread-pool thread for each stderr line. Lines are buffered until the
            // start banner appears, so the duration can be read from the whole header.
            DataReceivedEventHandler onStderrOutput = (_, e) =>
            {
                //Notify encoding has started by waiting for specific text.
                //Examine this every data to make sure we don't miss the appropriate bits.
                if (!encodingStarted)
                {
                    ffmpegStartupInfo.AppendLine(e.Data);
                }

                // A null Data marks the end of the stream; it is skipped here after being appended
                // above.
                if (string.IsNullOrEmpty(e.Data)) return;

                // Both banner spellings are matched, because FFmpeg builds differ in the wording
                // of this line.
                if (e.Data == "Press [q] to stop encoding" || e.Data == "Press [q] to stop, [?] for help")
                {
                    encodingStarted = true;
                    fileDuration = ExtractDuration(ffmpegStartupInfo.ToString());
                }

                var progressmatch = ProgressRegex.Match(e.Data);
                if (progressmatch.Success && fileDuration > TimeSpan.Zero)
                {
                    var timefromregex = TimeSpan.Parse(progressmatch.Groups["time"].Value, CultureInfo.InvariantCulture);

                    // If no duration was found, fileDuration is zero and no progress is reported.
                    // Example: 30s of a 120s file gives 25.
                    short progressPercent = (short)Math.Round(timefromregex.TotalSeconds / fileDuration.TotalSeconds * 100.0);
                    NotifyProgress(progressPercent);
                }
            };
            mainProcess.ErrorDataReceived += onStderrOutput;

            // The second argument is passed to TryStartProcess as 3 here; GenerateSingleMp3 passes
            // none.
            if (FFMpegProcess.TryStartProcess(mainProcess, 3))
            {
                mainProcess.BeginErrorReadLine();

                // Wait for the process to exit, then unsubscribe before the process is disposed.
                mainProcess.WaitForExit();
                // Unsubscribed only after WaitForExit, so no more stderr lines can reach the
                // handler.
                mainProcess.ErrorDataReceived -= onStderrOutput;

                if (mainProcess.ExitCode != FFMPEG_EXITCODE_OK)
                {
                    success = false;
                }
            }
            else
            {
                success = false;
            }

            return success;
        }
    }

    /// <summary>
    /// The list needs at least two files, or CreateForConcatenation throws. Audio is copied rather
    /// than re-encoded, so the clips must already share a format that FFmpeg can concatenate as
    /// MP3.
    /// </summary>
    public bool GenerateSingleMp3(List<string> fileList, string outputMp3File)
    {

        using (var mainProcess = GetFfmpegProcess())
        {
            // Get this files path with the Dos 8 stuff (the website says this code is cross plat friendly?)

            // create the empty output file
            using (var fs = File.Create(outputMp3File))
            {
                fs.Close();
            }

            var outputMp3 = GetShortPathName(outputMp3File);
            outputMp3 = Path.Combine(GetShortPathName(Path.GetDirectoryName(outputMp3)!), Path.GetFileName(outputMp3File));

            //cleanup the output file
            if (File.Exists(outputMp3File))
            {
                try
                {
                    File.Delete(outputMp3File);
                }
                catch
                {
                }
            }

            if (outputMp3 == string.Empty)
            {
                outputMp3 = outputMp3File;
            }

            mainProcess.StartInfo.Arguments =
                EncodeStringBuilder.CreateForConcatenation(fileList, outputMp3)
                    .ToString();

            //If it fails, we need to make sure the next time it runs that the output file is
            //empty
            var success = true;

            if (FFMpegProcess.TryStartProcess(mainProcess))
            {
                // Stderr is still read asynchronously even with no handler, so FFmpeg cannot block
                // on a full pipe.
                mainProcess.BeginErrorReadLine();
                mainProcess.WaitForExit();

                if (mainProcess.ExitCode != FFMPEG_EXITCODE_OK)
                {
                    success = false;
                }
            }
            else
            {
                success = false;
            }

            return success;
        }
    }

    /// <summary>
    /// Returns TimeSpan.Zero when no duration is found or it cannot be parsed.
    /// </summary>
    private static TimeSpan ExtractDuration(string rawInfo)
    {
        var fileDuration = new TimeSpan(0);

        var progressmatch = DurationRegex.Match(rawInfo);
        if (progressmatch.Success)
        {
            if (TimeSpan.TryParse(progressmatch.Groups["duration"].Value, CultureInfo.InvariantCulture, out var dval))
            {
                fileDuration = dval;

                //hack to solve issue where ffmpeg gives wrong duration - SLVCMA-34
                fileDuration = fileDuration.Add(new TimeSpan(0, 0, 0, 0, 2));
            }
        }

        return fileDuration;
    }
}
