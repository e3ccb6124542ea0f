/*
 * Reports the outcome of a bulk export: the path actually written, the targets that were passed
 * in, how many files or groups were exported, and the failures collected along the way.
 */
using System.Collections.Generic;
namespace Zaldaren.Design.ClosedCaptions.Export;

public sealed class ClosedCaptionsBulkExportResult
{
    public string OutputPath { get; }

    public IReadOnlyList<ClosedCaptionsExportTarget> Targets { get; }

    public int ExportedCount { get; }

    public IReadOnlyList<ClosedCaptionsBulkExportFailure> Failures { get; }

    /// <summary>
    /// True when at least one target failed, even if others were exported.
    /// </summary>
    public bool HasFailures => this.Failures.Count > 0;

    public ClosedCaptionsBulkExportResult(string outputPath, IReadOnlyList<ClosedCaptionsExportTarget> targets, int exportedCount, IReadOnlyList<ClosedCaptionsBulkExportFailure> failures)
    {
        this.OutputPath = outputPath;
        this.Targets = targets;
        this.ExportedCount = exportedCount;
        this.Failures = failures;
    }
}
