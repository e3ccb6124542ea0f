/*
 * Runs one bulk caption export for a request over a read-only list of targets and returns its
 * result.
 */
using System.Collections.Generic;

namespace Zaldaren.Design.ClosedCaptions.Export
{
    public interface IClosedCaptionsBulkExportService
    {
        ClosedCaptionsBulkExportResult Export(ClosedCaptionsBulkExportRequest request, IReadOnlyList<ClosedCaptionsExportTarget> targets);
    }
}
