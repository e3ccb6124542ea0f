/*
 * Arguments for the project variables tool: one required action, plus fields whose use depends on
 * that action. Only Action must appear in the JSON. The other fields are nullable, so an omitted
 * value can be told apart from an explicit false or zero.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;
using Zaldaren.Enums;

namespace ElbeLia.AI.Chat.Tools.Variables.Args;

internal sealed class ProjectVariablesToolArgs
{
    [JsonRequired]
    [Description("list: return project variables. listUsages: show where a variable is used (requires VariableId from list). create: add a user variable. update: change an existing variable (by id from list). delete: remove a user variable (confirm with the user if it may be in use).")]
    public ProjectVariablesAction Action { get; set; }

    [Description("When true, list includes built-in, system, and property variables. When false (default), only user-defined variables are listed. Applies before UnusedOnly.")]
    public bool? IncludeAllVariables { get; set; }

    /// <summary>
    /// Its meaning depends on Action, applying to list and to delete; it is an optional bool like
    /// IncludeAllVariables.
    /// </summary>
    [Description("For list: when true, return only variables with useCount 0 within the IncludeAllVariables scope. For delete: when true without VariableId, delete all unused deletable user variables; with VariableId, delete only if useCount is 0 (fails when the variable is in use).")]
    public bool? UnusedOnly { get; set; }

    /// <summary>
    /// Passed as a string rather than a Guid, so the tool receives the text exactly as the model
    /// sent it.
    /// </summary>
    [Description("Required for update and delete. The variable Guid string from a previous list result.")]
    public string? VariableId { get; set; }

    [Description("Required for create. Variable name (no spaces; they are removed automatically). Must not match an existing variable name.")]
    public string? Name { get; set; }

    /// <summary>
    /// Nullable, so an update can leave the data type unchanged by omitting it.
    /// </summary>
    [Description("For create (required) or update (optional). boolean | string | number")]
    public VariableDataType? DataType { get; set; }

    /// <summary>
    /// Value is text for every data type, so booleans and numbers arrive as strings.
    /// </summary>
    [Description("Default or current value as text (e.g. true/false for boolean, numeric text for number). Ignored when IsRandom is true (use RandomMin/RandomMax).")]
    public string? Value { get; set; }

    [Description("For create or update. When true, the variable value is a random integer between RandomMin and RandomMax.")]
    public bool? IsRandom { get; set; }

    /// <summary>
    /// Read together with IsRandom; as nullable ints, either bound can be omitted on its own.
    /// </summary>
    [Description("When IsRandom is true, inclusive lower bound.")]
    public int? RandomMin { get; set; }

    [Description("When IsRandom is true, inclusive upper bound.")]
    public int? RandomMax { get; set; }

    /// <summary>
    /// Separate from Name, so an update can identify a variable by VariableId and rename it at the
    /// same time.
    /// </summary>
    [Description("For update only. New name (optional).")]
    public string? NewName { get; set; }
}
