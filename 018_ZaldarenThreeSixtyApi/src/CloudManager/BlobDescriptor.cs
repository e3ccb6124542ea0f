/*
 * Describes a blob by its SHA-256 hash text, byte length and content type.
 */
namespace Zaldaren.ThreeSixty.Api.CloudManager
{
    public sealed record BlobDescriptor
    {
        public string Sha256 { get; init; } = null!;

        public long Length { get; init; }

        public string ContentType { get; init; } = null!;
    }
}
