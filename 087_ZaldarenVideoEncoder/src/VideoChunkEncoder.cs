using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Zaldaren.Enums;

namespace Zaldaren.Video.Encoder;

/// <summary>
/// Encodes spans (chunks) of a source video into one file of the export format through FFmpeg:
/// each span is cut out with trim (and atrim where the source has sound), and the spans are joined
/// in their order with the concat filter.
/// </summary>
public sealed class VideoChunkEncoder
{
    public ExportVideoFormat ExportFormat { get; set; } = ExportVideoFormat.H264MP4;

    /// <summary>
    /// Writes the chunks of <paramref name="sourceFile"/> to <paramref name="outputFile"/>; throws
    /// when FFmpeg cannot be started or fails.
    /// </summary>
    public void Encode(string sourceFile, string outputFile, IReadOnlyList<VideoChunk> chunks)
    {
        if (chunks == null || chunks.Count == 0)
            throw new ArgumentException("At least one chunk is needed.", nameof(chunks));

        MP4Encoder.GetMediaFileInfoStatic(sourceFile, out _, out var channels, out _, out _, out _);
        var hasAudio = channels > 0;

        var filter = new StringBuilder();
        var joined = new StringBuilder();
        for (var i = 0; i < chunks.Count; i++)
        {
            var start = Seconds(chunks[i].StartTime);
            var duration = Seconds(chunks[i].Duration);
            filter.Append($"[0:v]trim=start={start}:duration={duration},setpts=PTS-STARTPTS[v{i}];");
            joined.Append($"[v{i}]");
            if (hasAudio)
            {
                filter.Append($"[0:a]atrim=start={start}:duration={duration},asetpts=PTS-STARTPTS[a{i}];");
                joined.Append($"[a{i}]");
            }
        }

        filter.Append(joined).Append($"concat=n={chunks.Count}:v=1:a={(hasAudio ? 1 : 0)}[v]");
        if (hasAudio)
            filter.Append("[a]");

        var codecs = ExportFormat switch
        {
            ExportVideoFormat.H264MP4 => $"-c:v libx264 -preset {EncodeStringBuilder.PresetNameMedium} -pix_fmt yuv420p -movflags +faststart" + (hasAudio ? " -c:a aac" : string.Empty),
            ExportVideoFormat.VP9WEBM => $"-c:v {EncodeStringBuilder.AlphaVp9Encoder} -row-mt 1" + (hasAudio ? " -c:a libopus" : string.Empty),
            _ => throw new NotSupportedException()
        };

        var arguments = $"-y -i \"{sourceFile}\" -filter_complex \"{filter}\" -map \"[v]\"" + (hasAudio ? " -map \"[a]\"" : string.Empty) + $" {codecs} \"{outputFile}\"";
        var encoder = new VideoEncoder(sourceFile);
        using var process = encoder.BeginEncode(VideoEncodeReason.VideoChunkCombine, outputFile, arguments, chunks.Sum(chunk => (double)chunk.Duration), null)
            ?? throw new InvalidOperationException("FFmpeg could not be started.");
        process.WaitForExit();
        if (process.ExitCode != 0)
            throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "FFmpeg chunk encoding failed (exit code {0}).", process.ExitCode));
    }

    private static string Seconds(int milliseconds) => (milliseconds / 1000.0).ToString("0.###", CultureInfo.InvariantCulture);
}
