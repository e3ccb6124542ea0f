/*
 * Maps a bulk export format to its file extension: .vtt for WebVTT and .srt for SRT. Any other
 * value throws ArgumentOutOfRangeException.
 */
using System;
namespace Zaldaren.Design.ClosedCaptions.Export;

public static class ClosedCaptionsBulkExportFormatExtensions
{
    public static string GetFileExtension(ClosedCaptionsBulkExportFormat format)
    {
        return format switch
        {
            ClosedCaptionsBulkExportFormat.WebVtt => ".vtt",
            ClosedCaptionsBulkExportFormat.Srt => ".srt",
            _ => throw new ArgumentOutOfRangeException(nameof(format), format, null)
        };
    }
}
