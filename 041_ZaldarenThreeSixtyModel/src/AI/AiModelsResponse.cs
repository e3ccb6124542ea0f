namespace Zaldaren.ThreeSixty.Model.AI;

using System;
using MessagePack;

/// <summary>
///     Wraps the 'data' array returned by the /v1/models API, containing a list of AI models.
/// </summary>
[MessagePackObject(true)]
public sealed class AiModelsResponse
{
    /// <summary>
    /// Empty, not null, when the payload omits data; an explicit JSON null still overwrites it.
    /// </summary>
    public AiModel[] Data { get; set; } = Array.Empty<AiModel>();
}
