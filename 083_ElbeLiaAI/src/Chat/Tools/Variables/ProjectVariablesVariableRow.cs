/*
 * Holds one variable in display form: FormatVariableMarkdown prints Name, DataType, then
 * RandomMin–RandomMax when IsRandom or Value otherwise, and finally UseCount.
 */
namespace ElbeLia.AI.Chat.Tools.Variables;

internal sealed class ProjectVariablesVariableRow
{
    public string Id { get; init; }

    public string Name { get; init; }

    public string DataType { get; init; }

    public string VariableType { get; init; }

    public string Value { get; init; }

    public int UseCount { get; init; }

    public bool IsRandom { get; init; }

    public int RandomMin { get; init; }

    public int RandomMax { get; init; }

    public bool CanEdit { get; init; }

    public bool CanDelete { get; init; }
}
