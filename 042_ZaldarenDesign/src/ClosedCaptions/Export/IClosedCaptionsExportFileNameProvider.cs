/*
 * Picks a file name for one export target and format, given a mutable ISet of names already used.
 */
using System.Collections.Generic;

namespace Zaldaren.Design.ClosedCaptions.Export
{
    public interface IClosedCaptionsExportFileNameProvider
    {
        string GetFileName(ClosedCaptionsExportTarget target, ClosedCaptionsBulkExportFormat format, ISet<string> usedFileNames);
    }
}
