/*
 * Carries the result of one variables tool call. ProjectVariablesGroupedResultItem.FromResponse
 * makes Message the title and picks the description according to Action.
 */
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Tools.Variables;

internal sealed class ProjectVariablesToolResponse
{
    /// <summary>
    /// Matched case-sensitively against "Delete" and "ListUsages"; any other value makes the
    /// description show Variable.
    /// </summary>
    public string Action { get; init; }

    public bool SupportsUndo { get; init; }

    public IReadOnlyList<ProjectVariablesVariableRow> Variables { get; init; }

    public IReadOnlyList<string> Names { get; init; }

    public int Count { get; init; }

    public string Message { get; init; }

    public ProjectVariablesVariableRow Variable { get; init; }

    public string? DeletedName { get; init; }

    public IReadOnlyList<string>? DeletedNames { get; init; }

    public IReadOnlyList<ProjectVariablesVariableUsageRow> Usages { get; init; }
}
