using System;

namespace Zaldaren.ThreeSixty.Api.CloudManager;

/// <summary>
/// Each file part on the manifest
/// </summary>
public sealed record CloudProjectManifestPart
{

    /// <summary>
    /// The <see cref="OpenXmlPart.Uri" />
    /// </summary>
    public required string PartName { get; init; }

    /// <summary>
    /// The <see cref="OpenXmlPart.ContentType" />
    /// </summary>
    public required string? ContentType { get; init; }

    /// <summary>
    /// The <see cref="OpenXmlPart.CompressionOption" />
    /// </summary>
    public required string CompressionOption { get; init; }

    /// <summary>
    /// The lowercase hex-string of the SHA256 hash of the file
    /// </summary>
    public required string Sha256 { get; init; }

    /// <summary>
    /// The length of the file, in bytes
    /// </summary>
    public required long Length { get; init; }

    /// <summary>
    /// The CRC-32 checksum (uint)
    /// </summary>
    public required long? Crc32 { get; init; }

}
