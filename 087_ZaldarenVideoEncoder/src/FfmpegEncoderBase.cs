using System.Diagnostics;

namespace Zaldaren.Video.Encoder;

/// <summary>
/// Shared ground of the FFmpeg encoders: the source file, a fresh ffmpeg process per job and the
/// progress event.
/// </summary>
public abstract class FfmpegEncoderBase
{
    public string? SourceFile { get; }

    /// <summary>
    /// An opaque value handed back in every progress report.
    /// </summary>
    public object? Argument { get; set; }

    public event EncodingProgressEventHandler? EncodingProgress;

    protected FfmpegEncoderBase(string? sourceFile)
    {
        SourceFile = sourceFile;
    }

    protected static Process GetFfmpegProcess() => FFMpegProcess.GetFfmpegProcess();

    /// <summary>
    /// Raises EncodingProgress with a percentage and Argument.
    /// </summary>
    protected void NotifyProgress(int percentComplete)
        => EncodingProgress?.Invoke(this, new EncodingProgressEventArgs(percentComplete, Argument));
}
