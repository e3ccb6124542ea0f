/*
 * Immutable record tying a part number to its URL; both are required.
 */
namespace Zaldaren.ThreeSixty.Api.CloudManager;

public sealed record BlobPartUrl
{
    public required int PartNumber { get; init; }

    public required string Url { get; init; }
}
