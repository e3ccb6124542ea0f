/*
 * Caption file formats for bulk export: WebVtt (0, the default) or Srt.
 */
namespace Zaldaren.Design.ClosedCaptions.Export
{
    public enum ClosedCaptionsBulkExportFormat
    {
        WebVtt,
        Srt
    }
}
