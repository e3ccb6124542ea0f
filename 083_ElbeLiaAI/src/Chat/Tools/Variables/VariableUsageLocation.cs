/*
 * Where a variable usage sits: scene and slide IDs, names and sort indexes, plus an optional layer
 * name.
 */
using System;
namespace ElbeLia.AI.Chat.Tools.Variables;

internal sealed class VariableUsageLocation
{
    public Guid SceneId { get; init; }

    public string SceneName { get; init; } = null!;

    public int SceneSortIndex { get; init; }

    public Guid SlideId { get; init; }

    public string SlideName { get; init; } = null!;

    public int SlideSortIndex { get; init; }

    public string? LayerName { get; init; }
}
