/*
 * Signals that a download must wait. The retry delay is kept in the exception's Data dictionary,
 * so the base exception serialization carries it and no extra fields are needed.
 */
using System;
using System.Runtime.Serialization;

namespace Zaldaren.ThreeSixty.Model;

[Serializable]
public sealed class DownloadDeferredException : Exception
{
    public TimeSpan RetryAfter => (TimeSpan)Data["RetryAfter"];

    public DownloadDeferredException(TimeSpan retryAfter, Exception innerException = null)
        : base("Download deferred until admission is available.", innerException)
    {
        Data["RetryAfter"] = retryAfter;
    }

    private DownloadDeferredException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
