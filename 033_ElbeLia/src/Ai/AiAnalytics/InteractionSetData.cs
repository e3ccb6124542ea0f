/*
 * Immutable description of an interaction set, with optional workflow key and resource type.
 */
using System;

namespace ElbeLia.Ai.AiAnalytics;

public sealed record InteractionSetData
{
    public Guid Id { get; init; }

    public string? WorkflowKey { get; init; }

    public string TaskType { get; init; }

    public string? ResourceType { get; init; }

    public bool HasSourceContent { get; init; }
}
