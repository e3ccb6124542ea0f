/*
 * Immutable record pairing a part number with its Etag; both are required.
 */
namespace Zaldaren.ThreeSixty.Api.CloudManager;

public sealed record BlobUploadedPart
{
    public required int PartNumber { get; init; }

    public required string Etag { get; init; }
}
