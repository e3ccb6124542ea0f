/*
 * Defines the arguments for one project-variables request, where the action chosen from
 * ProjectVariablesAction selects list, create, update or delete and the remaining optional fields
 * apply only to some actions. Only Action is required in the JSON, and which other fields each
 * action needs is stated in the descriptions but not enforced by this type.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;
using Zaldaren.Enums;

namespace ElbeLia.AI.Chat.Tools.Args;

internal enum ProjectVariablesAction
{
    [Description("Return variables in the project (see IncludeAllVariables).")]
    List,

    [Description("Create a user variable.")]
    Create,

    [Description("Update a variable. Use VariableId; include fields to change.")]
    Update,

    [Description("Delete a user variable. Confirm with the user when references may exist.")]
    Delete
}

internal sealed class ProjectVariablesToolArgs
{
    /// <summary>
    /// Action has no required modifier, so an instance built in code without setting it defaults to
    /// List, the enum's first member.
    /// </summary>
    [JsonRequired]
    [property: Description("list: return project variables. create: add a user variable. update: change an existing variable (by id from list). delete: remove a user variable (confirm with the user if it may be in use).")]
    public ProjectVariablesAction Action { get; set; }

    [property: Description(
        "When true, list includes built-in, system, and property variables. When false (default), only user-defined variables are listed.")]
    public bool? IncludeAllVariables { get; set; }

    [property: Description("Required for update and delete. The variable Guid string from a previous list result.")]
    public string? VariableId { get; set; }

    [property: Description("Required for create. Variable name (no spaces; they are removed automatically). Must not match an existing variable name.")]
    public string? Name { get; set; }

    [property: Description("For create (required) or update (optional). boolean | string | number")]
    public VariableDataType? DataType { get; set; }

    [property: Description("Default or current value as text (e.g. true/false for boolean, numeric text for number). Ignored when IsRandom is true (use RandomMin/RandomMax).")]
    public string? Value { get; set; }

    /// <summary>
    /// IsRandom, RandomMin and RandomMax travel together, and nothing here checks that RandomMin
    /// does not exceed RandomMax.
    /// </summary>
    [property: Description("For create or update. When true, the variable value is a random integer between RandomMin and RandomMax.")]
    public bool? IsRandom { get; set; }

    [property: Description("When IsRandom is true, inclusive lower bound.")]
    public int? RandomMin { get; set; }

    [property: Description("When IsRandom is true, inclusive upper bound.")]
    public int? RandomMax { get; set; }

    [property: Description("For update only. New name (optional).")]
    public string? NewName { get; set; }
}
