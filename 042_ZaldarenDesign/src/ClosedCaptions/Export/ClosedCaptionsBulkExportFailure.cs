/*
 * Pairs one export target with the exception that kept it from being exported, so a bulk export
 * result can list it.
 */
using System;
namespace Zaldaren.Design.ClosedCaptions.Export;

public sealed class ClosedCaptionsBulkExportFailure
{
    public ClosedCaptionsExportTarget Target { get; }

    public Exception Exception { get; }

    public ClosedCaptionsBulkExportFailure(ClosedCaptionsExportTarget target, Exception exception)
    {
        this.Target = target;
        this.Exception = exception;
    }
}
