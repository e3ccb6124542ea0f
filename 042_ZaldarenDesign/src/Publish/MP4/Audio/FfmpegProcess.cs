/*
 * Wraps the ffmpeg command lines used by the audio muxer. Each public method formats an argument
 * string and hands it to Run, which starts ffmpeg and waits for it to exit. None of them reports
 * whether ffmpeg succeeded, so callers check for the output file. Numbers are written with the
 * invariant culture so decimals always use a dot. Most paths go through GetShortPathName, which
 * returns a quoted short form.
 */
using System.Linq;
using System.Collections.Generic;
using System.IO;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Video.Encoder;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace Zaldaren.Design.Publish.MP4.Audio;

public class FfmpegProcess
{
    /// <summary>
    /// Audio bitrate in bits per second, 160 kbps, used for re-encoded output.
    /// </summary>
    private const int HighQualityBitrate = 160000;

    public void ExtractVideoAudio(string videoPath, long durationMs, string audioPath)
    {
        // -q:a 0 asks for the best variable-bitrate quality, -map a keeps only audio streams and
        // -t cuts at the duration; for example, 2500 ms gives -t 2.5.
        Run($"-y -i {GetShortPathName(videoPath)} -q:a 0 -map a -t {(durationMs / 1000f).ToString(CultureInfo.InvariantCulture)} {GetShortPathName(audioPath)}");
    }

    public void CreateSilence(long durationMs, string silentPath)
    {
        // anullsrc generates silence for the given time, written as a single channel.
        Run($"-y -f lavfi -i anullsrc -t {(durationMs / 1000f).ToString(CultureInfo.InvariantCulture)} -ac 1 {GetShortPathName(silentPath)}");
    }

    public void ConcatFiles(string output, params string[] paths)
    {
        // Uses ffmpeg's concat protocol: null entries are dropped and the rest are joined with a
        // bar, so a.mp3, null, b.mp3 gives concat:a.mp3|b.mp3. These paths are not shortened.
        string concatenatedArgs = string.Join("|", paths.Where(i => i != null));
        Run($"-y -i \"concat:{concatenatedArgs}\" -acodec mp3 -ab {HighQualityBitrate} {GetShortPathName(output)}");
    }

    public void AddMetadata(string inputFile, string outputFile, string title, string comment)
    {
        Run($"-y -i {GetShortPathName(inputFile)} -metadata title=\"{EscapeQuotedArgument(title)}\" -metadata comment=\"{EscapeQuotedArgument(comment)}\" {GetShortPathName(outputFile)}");
    }

    public void SetVolume(string inputFile, string outputFile, float volumeFactor)
    {
        // Uses the full quoted paths; the factor scales the amplitude, so 0.5 halves it.
        Run($"-y -i \"{inputFile}\" -ab {HighQualityBitrate} -filter:a \"volume={volumeFactor.ToString(CultureInfo.InvariantCulture)}\" \"{outputFile}\"");
    }

    /// <summary>
    /// A single input is copied as it is. Otherwise amix mixes all inputs and volume multiplies by
    /// the input count, offsetting amix's division by that count; three files give
    /// amix=inputs=3,volume=3.
    /// </summary>
    public void OverlayAudio(string outputFile, params string[] audiofiles)
    {
        if (audiofiles.Length == 1)
        {
            // Just use the file directly...
            File.Copy(audiofiles.Single(), outputFile);
            return;
        }

        StringBuilder sb = new();

        // For each inputfile, append to the command line with proper structure -i [CURRENTFILE]
        foreach (var file in audiofiles)
        {
            sb.Append($"-i \"{file}\" ");
        }

        sb.Append($"-ab {HighQualityBitrate} -filter_complex amix=inputs={audiofiles.Length},volume={audiofiles.Length} \"" + outputFile + "\"");

        Run(sb.ToString());
    }

    public void MuxAudio(string videoFile, string audioFile, string title, string comment, int audioBitrate, string newVideoFile)
    {
        // Maps the first stream of each input and copies the video stream without re-encoding.
        // Only the audio is encoded, at the given bitrate.
        Run($"-y -i {GetShortPathName(videoFile)} -i {GetShortPathName(audioFile)} -map 0:0 -map 1:0 -c:v copy -ab {audioBitrate} -preset ultrafast -async 1 -metadata title=\"{EscapeQuotedArgument(title)}\" -metadata comment=\"{EscapeQuotedArgument(comment)}\" {GetShortPathName(newVideoFile)}");
    }

    public void ClipAudio(float startSeconds, float endSeconds, string inputAudioFile, string outputAudioFile)
    {
        // -ss before -i seeks in the input, and -t is a length from that point, so the second
        // value acts as a duration rather than an end time.
        Run($"-ss {startSeconds.ToString(CultureInfo.InvariantCulture)} -t {endSeconds.ToString(CultureInfo.InvariantCulture)} -i {GetShortPathName(inputAudioFile)} {GetShortPathName(outputAudioFile)}");
    }

    /// <summary>
    /// The fade-out starts one fade length before the given input duration, so a 25 s input with a
    /// 0.7 s fade fades out from 24.3 s. Unless outOnly is set, a fade-in of the same length is
    /// chained first.
    /// </summary>
    public void FadeAudio(float fadeDurationSeconds, float inputFileDurationSeconds, string inputAudioFile, string outputAudioFile, bool outOnly = false)
    {
        string fadeIn = outOnly ? string.Empty : $"afade=type=in:start_time=0:duration={fadeDurationSeconds.ToString(CultureInfo.InvariantCulture)},";

        Run($"-i {GetShortPathName(inputAudioFile)} -af \"{fadeIn}afade=type=out:start_time={(inputFileDurationSeconds - fadeDurationSeconds).ToString(CultureInfo.InvariantCulture)}:duration={fadeDurationSeconds.ToString(CultureInfo.InvariantCulture)}\" -c:a libmp3lame {GetShortPathName(outputAudioFile)}");
    }

    /// <summary>
    /// One volume filter is used, whose enable expression adds one between term per window, so it
    /// is active whenever t lies in any window; (5,8) and (12,15) give
    /// enable='between(t,5,8)+between(t,12,15)'.
    /// </summary>
    public void DipAudio(float volume, string inputAudioFile, string outputAudioFile, params (float start, float end)[] dipTimings)
    {
        List<string> disableAudioFilters = dipTimings.Select(dip => $"between(t,{dip.start.ToString(CultureInfo.InvariantCulture)},{dip.end.ToString(CultureInfo.InvariantCulture)})").ToList();

        Run($"-y -i {GetShortPathName(inputAudioFile)} -af \"volume={volume.ToString(CultureInfo.InvariantCulture)}:enable='{string.Join("+", disableAudioFilters)}'\" {GetShortPathName(outputAudioFile)}");
    }

    /// <summary>
    /// Returns false without waiting when the process can't be started; otherwise it blocks until
    /// ffmpeg exits.
    /// </summary>
    private bool Run(string arguments)
    {
        using Process process = FFMpegProcess.GetFfmpegProcess();
        process.ErrorDataReceived += FfmpegProcess_ErrorDataReceived;
        process.OutputDataReceived += FfmpegProcess_OutputDataReceived;
        process.StartInfo.Arguments = arguments;

        if (!FFMpegProcess.TryStartProcess(process, 3))
        {
            return false;
        }

        // Reading both streams asynchronously keeps ffmpeg from stalling on a full pipe while
        // WaitForExit waits.
        process.BeginErrorReadLine();
        process.BeginOutputReadLine();
        process.WaitForExit();
        return true;
    }

    /// <summary>
    /// Example: say "hi" becomes say \"hi\", and a value ending in one backslash ends in two. Null
    /// or empty input gives an empty string.
    /// </summary>
    private static string EscapeQuotedArgument(string? value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return string.Empty;
        }

        // Backslashes before a quote are doubled and the quote itself is escaped
        string escaped = Regex.Replace(value, @"(\\*)""", @"$1$1\""");

        // Trailing backslashes must not escape the closing quote
        return Regex.Replace(escaped, @"(\\+)$", "$1$1");
    }

    /// <summary>
    /// A path that does not exist yet is briefly created on disk and then deleted. The result joins
    /// the shortened directory with the original long file name, in double quotes.
    /// </summary>
    private static string GetShortPathName(string filePath)
    {
        bool fileExists = File.Exists(filePath);
        if (!fileExists)
        {
            // GetShortPathName needs a file that exists in order to work, so create it, get the short path and then delete it
            using FileStream fs = File.Create(filePath);
            fs.Close();
        }

        // Surround paths with quotes, sometimes ffmpeg has issues for longer path names
        string shortPath = kernel32.GetShortPathName(filePath, true);

        // Build the short path name for the directory
        string shortDir = kernel32.GetShortPathName(Path.GetDirectoryName(shortPath), true);
        if (!fileExists)
        {
            // Delete the temp file
            File.Delete(shortPath);
        }

        return "\"" + Path.Combine(shortDir, Path.GetFileName(filePath)) + "\"";
    }

    private static void FfmpegProcess_OutputDataReceived(object sender, DataReceivedEventArgs e)
    {
    }

    private static void FfmpegProcess_ErrorDataReceived(object sender, DataReceivedEventArgs e)
    {
    }
}
