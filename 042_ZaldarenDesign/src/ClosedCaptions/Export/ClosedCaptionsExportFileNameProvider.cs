/*
 * Builds a legal file name for one target from its slide name, media name, media type and
 * language, adds the format's extension, and makes the name unique against the names already used
 * in the same export.
 */
using Zaldaren.IO;
using System.Collections.Generic;

namespace Zaldaren.Design.ClosedCaptions.Export;

public sealed class ClosedCaptionsExportFileNameProvider : IClosedCaptionsExportFileNameProvider
{
    public string GetFileName(ClosedCaptionsExportTarget target, ClosedCaptionsBulkExportFormat format, ISet<string> usedFileNames)
    {
        var extension = ClosedCaptionsBulkExportFormatExtensions.GetFileExtension(format);
        var baseFileName = FileHelper.MakeLegalFileName(
            string.Join(" - ", [target.SlideName, target.MediaName, target.MediaType.GetDisplayName()]),
            "-");

        if (!string.IsNullOrWhiteSpace(target.Language?.Name))
        {
            baseFileName += $" - {FileHelper.MakeLegalFileName(target.Language.Name, "-")}";
        }

        if (string.IsNullOrWhiteSpace(baseFileName))
        {
            baseFileName = "Captions";
        }

        var fileName = baseFileName + extension;
        var counter = 2;
        // Adding to the shared set both checks for and reserves the name. On a clash it tries
        // numbered names, so with "A.vtt" taken the next is "A (2).vtt", then "A (3).vtt".
        while (!usedFileNames.Add(fileName))
        {
            fileName = $"{baseFileName} ({counter}){extension}";
            counter++;
        }

        return fileName;
    }
}
