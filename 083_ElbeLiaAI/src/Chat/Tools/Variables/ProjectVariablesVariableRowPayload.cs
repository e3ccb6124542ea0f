/*
 * Holds one variable as plain init-only data from the tool's payload. This data is rendered as the
 * bulleted detail block.
 */
using System.Text.Json.Serialization;

namespace ElbeLia.AI.Chat.Tools.Variables;

internal sealed class ProjectVariablesVariableRowPayload
{
    public string? Id { get; init; }

    public string? Name { get; init; }

    /// <summary>
    /// Parsed case-sensitively into VariableDataType when it is displayed. Text that does not parse
    /// is shown unchanged.
    /// </summary>
    public string? DataType { get; init; }

    public string? VariableType { get; init; }

    public string? Value { get; init; }

    public int UseCount { get; init; }

    /// <summary>
    /// When true, RandomMin and RandomMax are displayed instead of Value.
    /// </summary>
    public bool IsRandom { get; init; }

    public int RandomMin { get; init; }

    public int RandomMax { get; init; }

    public bool CanEdit { get; init; }

    public bool CanDelete { get; init; }
}
