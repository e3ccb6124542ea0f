/*
 * One scene of grouped variable usages as VariableUsageGrouper builds it, holding the scene's
 * slide groups in display order.
 */
using System;
using System.Collections.Generic;
namespace ElbeLia.AI.Chat.Tools.Variables;

internal sealed class VariableUsageSceneGroup
{
    public Guid SceneId { get; init; }

    public string SceneName { get; init; } = null!;

    public int SceneSortIndex { get; init; }

    public IReadOnlyList<VariableUsageSlideGroup> Slides { get; init; } = null!;
}
