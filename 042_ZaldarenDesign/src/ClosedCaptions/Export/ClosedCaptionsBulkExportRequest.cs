/*
 * Carries the choices for one bulk export: the path to write to, the caption format, and whether
 * targets go into one combined file or into a zip of individual files.
 */
namespace Zaldaren.Design.ClosedCaptions.Export;

public sealed class ClosedCaptionsBulkExportRequest
{
    public string DestinationPath { get; }

    public ClosedCaptionsBulkExportFormat Format { get; }

    public ClosedCaptionsBulkExportOutputStructure OutputStructure { get; }

    public ClosedCaptionsBulkExportRequest(string destinationPath, ClosedCaptionsBulkExportFormat format, ClosedCaptionsBulkExportOutputStructure outputStructure)
    {
        this.DestinationPath = destinationPath;
        this.Format = format;
        this.OutputStructure = outputStructure;
    }
}
