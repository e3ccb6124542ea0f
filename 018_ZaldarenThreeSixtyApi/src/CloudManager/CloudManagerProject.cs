/*
 * Immutable project record whose Title must be set at creation but may be null.
 */
namespace Zaldaren.ThreeSixty.Api.CloudManager;

public sealed record CloudManagerProject
{
    public required string ProjectId { get; init; }

    public required string? Title { get; init; }
}
