/*
 * One slide of grouped variable usages, with entries sorted by kind and then title when
 * VariableUsageGrouper builds it.
 */
using System;
using System.Collections.Generic;
namespace ElbeLia.AI.Chat.Tools.Variables;

internal sealed class VariableUsageSlideGroup
{
    public Guid SlideId { get; init; }

    public string SlideName { get; init; } = null!;

    public int SlideSortIndex { get; init; }

    public IReadOnlyList<VariableUsageDescription> Entries { get; init; } = null!;
}
