using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Zaldaren.Video.Encoder.FFMpeg;

namespace Zaldaren.Video.Encoder;

/// <summary>
/// One run of ffmpeg (FfmpegPaths.EncoderPathDefault) with the caller's arguments, blocking until
/// it exits, with its output and error lines handed to the caller's handlers.
/// </summary>
public sealed class FFMpegProcess : IDisposable
{
    private readonly Process process = GetFfmpegProcess();

    /// <summary>
    /// A configured but not started ffmpeg process: no shell, no window, output and error
    /// redirected, Exited raised, run in ffmpeg's folder.
    /// </summary>
    public static Process GetFfmpegProcess()
    {
        var ffmpegPath = FfmpegPaths.EncoderPathDefault;
        return new Process
        {
            StartInfo =
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                CreateNoWindow = true,
                WorkingDirectory = Path.GetDirectoryName(ffmpegPath),
                FileName = ffmpegPath
            },
            EnableRaisingEvents = true
        };
    }

    /// <summary>
    /// Tries to start the process, pausing a second after each failed attempt; false once all
    /// attempts failed.
    /// </summary>
    public static bool TryStartProcess(Process process, int attempts = 3)
    {
        for (var i = 0; i < attempts; i++)
        {
            try
            {
                process.Start();
                return true;
            }
            catch (Exception)
            {
                Thread.Sleep(1000);
            }
        }

        return false;
    }

    /// <summary>
    /// Runs ffmpeg to its end; nothing runs when it cannot be started.
    /// </summary>
    public void Run(string arguments, DataReceivedEventHandler outputDataReceived, DataReceivedEventHandler errorDataReceived)
    {
        process.StartInfo.Arguments = arguments;
        process.OutputDataReceived += outputDataReceived;
        process.ErrorDataReceived += errorDataReceived;
        try
        {
            if (TryStartProcess(process))
            {
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();
                process.WaitForExit();
            }
        }
        finally
        {
            process.OutputDataReceived -= outputDataReceived;
            process.ErrorDataReceived -= errorDataReceived;
        }
    }

    public void Dispose() => process.Dispose();
}
