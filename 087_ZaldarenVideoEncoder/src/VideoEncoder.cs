using System;
using System.Diagnostics;
using System.Globalization;
using System.Text.RegularExpressions;
using Zaldaren.Diagnostics;
using Zaldaren.Enums;
using Microsoft.Extensions.Logging;

namespace Zaldaren.Video.Encoder;

/// <summary>
/// Runs one FFmpeg video encode in the background with arguments the caller built (for example
/// with EncodeStringBuilder.CreateForVideo). Progress follows FFmpeg's "time=" lines against the
/// source duration and stays below 100 until FFmpeg exits; 100 is reported at the exit, success
/// or not, and ThrowIfFailed then tells a failure.
/// </summary>
public sealed class VideoEncoder : FfmpegEncoderBase
{
    private static readonly Regex TimeRegex = new Regex(@"time=\s*(?<time>[0-9]+:[0-9]+:[0-9\.]+)", RegexOptions.Compiled);

    private double durationMs;
    private int? exitCode;
    private bool completed;

    public VideoEncoder(string? sourceFile) : base(sourceFile)
    {
    }

    /// <summary>
    /// Starts FFmpeg and returns its process, or null when it could not be started. A null
    /// working directory keeps FFmpeg's own folder.
    /// </summary>
    public Process? BeginEncode(VideoEncodeReason reason, string outputFile, string arguments, double durationMs, string? workingDirectoryPath)
    {
        this.durationMs = durationMs;
        exitCode = null;
        completed = false;

        var process = GetFfmpegProcess();
        if (workingDirectoryPath is not null)
        {
            process.StartInfo.WorkingDirectory = workingDirectoryPath;
        }

        process.StartInfo.Arguments = arguments;
        process.ErrorDataReceived += OnErrorDataReceived;
        process.Exited += OnExited;

        Loggers.Video.LogInformation("== ENCODING ({EncodeReason}) - Starting FFMpeg to encode {OutputFile} ==", reason, outputFile);
        if (!FFMpegProcess.TryStartProcess(process))
        {
            process.Dispose();
            return null;
        }

        process.BeginErrorReadLine();
        return process;
    }

    /// <summary>
    /// Throws unless FFmpeg has exited with code 0.
    /// </summary>
    public void ThrowIfFailed()
    {
        if (exitCode != 0)
        {
            throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "FFmpeg encoding failed (exit code {0}).", exitCode?.ToString(CultureInfo.InvariantCulture) ?? "none"));
        }
    }

    private void OnErrorDataReceived(object sender, DataReceivedEventArgs e)
    {
        var match = e.Data is null ? Match.Empty : TimeRegex.Match(e.Data);
        if (!match.Success || durationMs <= 0 || completed
            || !TimeSpan.TryParse(match.Groups["time"].Value, CultureInfo.InvariantCulture, out var time))
        {
            return;
        }

        NotifyProgress((int)Math.Min(99, time.TotalMilliseconds / durationMs * 100));
    }

    private void OnExited(object sender, EventArgs e)
    {
        var process = (Process)sender;
        // WaitForExit also waits for the last error lines, so none arrives after the 100.
        process.WaitForExit();
        exitCode = process.ExitCode;
        completed = true;
        Loggers.Video.LogInformation("FFMpeg encoding exited with code {ExitCode}", exitCode);
        NotifyProgress(100);
    }
}
