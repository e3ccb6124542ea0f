/*
 * Immutable result that pairs a disposition kind with an optional retry delay and an optional
 * reason.
 */
using System;
namespace ElbeLia.Ai.Unwatermark
{
    internal sealed record UnwatermarkDisposition(
        UnwatermarkDispositionKind Kind,
        TimeSpan? RetryAfter = null,
        string? Reason = null);
}
