/*
 * Immutable record pairing a URL with its expiry time; both are required.
 */
using System;

namespace Zaldaren.ThreeSixty.Api.CloudManager;

public sealed record BlobDownloadUrl
{
    public required string Url { get; init; }

    public required DateTimeOffset ExpiresAt { get; init; }
}
