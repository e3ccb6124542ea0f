using System;
using MessagePack;

namespace Zaldaren.ThreeSixty.Model.AssetUnwatermark;

/// <summary>
/// Result of an asset-unwatermark request.
/// </summary>
[MessagePackObject(true)]
public sealed class AssetUnwatermarkResult
{
    /// <summary>
    /// Outcome of the request.
    /// </summary>
    public AssetUnwatermarkOutcome Outcome { get; set; }

    /// <summary>
    /// The hand-off Rendition when the request produced one.
    /// </summary>
    public AssetUnwatermarkRendition Rendition { get; set; }

    /// <summary>
    /// HTTP status code returned by the service. Useful for diagnostics.
    /// </summary>
    public int StatusCode { get; set; }

    /// <summary>
    /// Error code returned by the service, when present.
    /// </summary>
    public string ErrorCode { get; set; }

    /// <summary>
    /// Suggested wait before retrying, when present.
    /// </summary>
    public TimeSpan? RetryAfter { get; set; }
}
