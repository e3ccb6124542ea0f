/*
 * Immutable record describing where and how to upload a blob, with required hash, kind, URL and
 * expiry, plus optional headers and part details.
 */
using System;
using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.Api.CloudManager;

public sealed record BlobUploadTarget
{
    public required string Sha256 { get; init; }

    public required BlobUploadKind Kind { get; init; }

    public required string Url { get; init; }

    /// <summary>
    /// Optional members default to an empty map or list, zero or null, so unset values are never
    /// null collections.
    /// </summary>
    public Dictionary<string, string> Headers { get; init; } = new Dictionary<string, string>();

    public string? UploadId { get; init; }

    public long PartSize { get; init; }

    public int PartCount { get; init; }

    /// <summary>
    /// Record equality compares these collections by reference, not by their contents.
    /// </summary>
    public List<BlobPartUrl> PartUrls { get; init; } = new List<BlobPartUrl>();

    public required DateTimeOffset ExpiresAt { get; init; }
}
