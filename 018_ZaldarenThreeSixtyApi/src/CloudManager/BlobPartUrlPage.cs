/*
 * Immutable record holding a list of part URLs with one expiry time for the whole list.
 */
using System;
using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.Api.CloudManager;

public sealed record BlobPartUrlPage
{
    public required List<BlobPartUrl> PartUrls { get; init; } = new List<BlobPartUrl>();

    public required DateTimeOffset ExpiresAt { get; init; }
}
