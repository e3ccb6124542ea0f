/*
 * Runs the capture executable found beside the entry assembly as a hidden child process and turns
 * its output into log entries and progress events. The constructor builds the process and attaches
 * the output handlers. Launch starts it and begins asynchronous reading of both streams, so the
 * handlers fire only after a successful Launch. Output lines that start with the progress prefix
 * are parsed into a timestamp and a scene name and raised through ProgressReported. Kill and
 * Dispose both end the whole process tree and log a failure instead of throwing.
 */
using Zaldaren.Configuration;
using Zaldaren.Diagnostics;
using Microsoft.Extensions.Logging;
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.Design.Publish.MP4;

public sealed class Mp4CaptureProcess : IDisposable
{
    public const string ProgressReportPrefix = "Progress:";
    /// <summary>
    /// Produces lines such as "Progress:00:01:05|Intro", where the first part must parse as a
    /// TimeSpan and the second is the scene name.
    /// </summary>
    public const string ProgressReportFormat = ProgressReportPrefix + "{0}" + ProgressReportSeparator + "{1}";
    private const string CaptureProcessName = "Zaldaren.PublishToMp4.exe";
    private const string ProgressReportSeparator = "|";
    private readonly Process captureProcess;

    public Mp4CaptureProcess(string inputPath, string outputPath, Size videoSize, int videoQuality)
    {
        captureProcess = CreateCaptureProcess(inputPath, outputPath, videoSize, videoQuality);
    }

    public event EventHandler<Zaldaren.ThreeSixty.Model.EventArgs<TimeSpan, string>> ProgressReported;
    
    /// <summary>
    /// A missing process object reads as already exited with exit code 0.
    /// </summary>
    public bool HasExited => captureProcess?.HasExited ?? true;

    public int ExitCode => captureProcess?.ExitCode ?? 0;

    public bool Launch()
    {
        if (!captureProcess.Start())
        {
            return false;
        }

        // Asynchronous reads must start after Start; without them the redirected streams are never
        // drained and the handlers never run.
        captureProcess.BeginOutputReadLine();
        captureProcess.BeginErrorReadLine();
        
        return true;
    }

    /// <summary>
    /// Blocks until the child ends, then returns its exit code.
    /// </summary>
    public int WaitForExit()
    {
        captureProcess.WaitForExit();
        return captureProcess.ExitCode;
    }

    public void Kill()
    {
        TryKill();
    }

    public void Dispose()
    {
        // The process tree is killed before disposal so the child is not left running.
        TryKill();
        captureProcess?.Dispose();
    }

    private Process CreateCaptureProcess(string inputPath, string outputPath, Size videoSize, int videoQuality)
    {
        var args = new Mp4CaptureProcessArguments
        {
            InputAddress = inputPath,
            OutputPath = outputPath,
            FrameWidth = videoSize.Width,
            FrameHeight = videoSize.Height,
            VideoQuality = videoQuality
        };

        // The executable must sit in the entry assembly's directory, which also becomes its
        // working directory.
        string applicationDirectory = Path.GetDirectoryName(AssemblyEx.GetEntryAssemblyLocation());
        if (string.IsNullOrEmpty(applicationDirectory))
        {
            throw new InvalidOperationException("Unable to determine application path.");
        }

        string captureProcessPath = Path.Combine(applicationDirectory, CaptureProcessName);
        if (!File.Exists(captureProcessPath))
        {
            throw new InvalidOperationException("Unable to find MP4 capture process at path '" + captureProcessPath + "'.");
        }
        
        // Stream redirection requires UseShellExecute to be false; no console window is shown.
        var process = new Process
        {
            StartInfo =
                {
                    FileName = captureProcessPath,
                    WorkingDirectory = applicationDirectory,
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    CreateNoWindow = true,
                    Arguments = args.ToCommandLineArguments()
                }
        };

        process.OutputDataReceived += CaptureProcess_OutputDataReceived;
        process.ErrorDataReceived += ProcessOnErrorDataReceived;

        return process;
    }
    
    private void ProcessOnErrorDataReceived(object sender, DataReceivedEventArgs e)
    {
        // A null line marks the end of the stream, so nothing is logged.
        if (e.Data == null)
        {
            return;
        }

        Loggers.PublishToMp4.LogWarning("MP4 Publish Capture Process Error Output: {Output}", e.Data);
    }

    private void CaptureProcess_OutputDataReceived(object sender, DataReceivedEventArgs e)
    {
        if (e.Data == null)
        {
            return;
        }
        
        Loggers.PublishToMp4.LogInformation("MP4 Publish Capture Process Output: {Output}", e.Data);
        
        // Progress parsing is skipped when no handler is subscribed.
        if(e.Data.StartsWith(ProgressReportPrefix, StringComparison.Ordinal) && ProgressReported != null)
        {
            ReportProgress(e.Data);
        }
    }

    private void ReportProgress(string progressReportLine)
    {
        // Strips the prefix and splits on the separator: "Progress:00:00:12|Scene 1" gives
        // "00:00:12", which parses to 12 seconds, and "Scene 1".
        string[] progressParts = progressReportLine.Substring(ProgressReportPrefix.Length).Split(new[] { ProgressReportSeparator }, StringSplitOptions.None);
        var timestamp = TimeSpan.Parse(progressParts[0]);
        string sceneName = progressParts[1];
        ProgressReported?.Invoke(this, EventArgs.Create(timestamp, sceneName));
    }

    private void TryKill()
    {
        try
        {
            // Only a running process is killed, and Kill(true) also ends its descendants; any
            // exception, such as the one thrown for a process that was never started, is logged
            // instead.
            if (captureProcess is {HasExited: false})
            {
                captureProcess.Kill(true);
            }
        }
        catch (Exception ex)
        {
            Loggers.PublishToMp4.LogWarning(ex, "Unable to stop MP4 publish capture process");
        }
    }
}
