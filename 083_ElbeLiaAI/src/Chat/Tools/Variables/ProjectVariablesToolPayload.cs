/*
 * Carries the project-variables tool's output as init-only data. FromPayload reads Action,
 * Message, Variable, DeletedNames and Usages from it to build the rows that are shown.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Zaldaren.Enums;

namespace ElbeLia.AI.Chat.Tools.Variables;

internal sealed class ProjectVariablesToolPayload
{
    /// <summary>
    /// Compared as exact text, such as "Delete" or "ListUsages", when the description is chosen.
    /// </summary>
    public string? Action { get; init; }

    public bool SupportsUndo { get; init; }

    public IReadOnlyList<ProjectVariablesVariableRowPayload>? Variables { get; init; }

    public IReadOnlyList<string>? Names { get; init; }

    public int Count { get; init; }

    public string? Message { get; init; }

    public ProjectVariablesVariableRowPayload? Variable { get; init; }

    public string? DeletedName { get; init; }

    public IReadOnlyList<string>? DeletedNames { get; init; }

    public IReadOnlyList<ProjectVariablesVariableUsageRowPayload>? Usages { get; init; }
}
