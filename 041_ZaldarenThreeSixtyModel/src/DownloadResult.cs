/*
 * Pairs a download status with an optional exception and formats both for logs.
 */
using System;

namespace Zaldaren.ThreeSixty.Model;

public sealed class DownloadResult
{
    public DownloadResultStatus Status { get; }

    public Exception Exception { get; }

    public DownloadResult(DownloadResultStatus status, Exception exception = null)
    {
        Status = status;
        Exception = exception;
    }

    /// <summary>
    /// Double braces escape to literal ones, so a failure prints as {Status=..., Exception=...}.
    /// Without an exception, only the status text is printed.
    /// </summary>
    public override string ToString()
    {
        if (Exception != null)
        {
            return $"{{Status={Status.ToHumanReadableString()}, Exception={Exception}}}";
        }

        return Status.ToHumanReadableString();
    }
}
