/*
 * Holds the problem fields returned by a publishing call. ParamsJson keeps code-specific
 * parameters as raw JSON for PublishingError to parse.
 */
using MessagePack;

namespace Zaldaren.ThreeSixty.Model.Publishing;

[MessagePackObject(keyAsPropertyName: true)]
public sealed class PublishingProblemDetails
{
    public string? Type { get; init; }
    public int Status { get; init; }
    public string? ErrorCode { get; init; }
    public string? ParamsJson { get; init; }
}
