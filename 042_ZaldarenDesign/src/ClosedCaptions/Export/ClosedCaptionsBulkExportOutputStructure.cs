/*
 * Layout of a bulk export: a zip of individual files, or one combined file.
 */
namespace Zaldaren.Design.ClosedCaptions.Export
{
    public enum ClosedCaptionsBulkExportOutputStructure
    {
        IndividualFilesZip,
        CombinedFile
    }
}
