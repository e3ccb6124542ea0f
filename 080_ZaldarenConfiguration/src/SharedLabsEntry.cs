using MessagePack;

namespace Zaldaren.Configuration;

/// <summary>
/// Represents a single shared Labs catalog entry returned from the backend.
/// </summary>
[MessagePackObject(true)]
public sealed record SharedLabsEntry
{
    /// <summary>
    /// Canonical LaunchDarkly key for the Labs feature.
    /// </summary>
    public required string Key { get; init; } = string.Empty;

    /// <summary>
    /// Absolute HTTPS link that should open when the user activates the Labs item.
    /// </summary>
    public required string Link { get; init; } = string.Empty;
}
