namespace Zaldaren.ThreeSixty.Api.CloudManager;

/// <summary>
/// The structure bundle specification subset
/// </summary>
public sealed record CloudProjectStructureBundle
{
    /// <summary>
    /// The lowercase hex-string of the SHA256 hash of the file
    /// </summary>
    public required string Sha256 { get; init; }

    /// <summary>
    /// The length of the file, in bytes
    /// </summary>
    public required long Length { get; init; }
}
