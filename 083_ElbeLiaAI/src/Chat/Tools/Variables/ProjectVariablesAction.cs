/*
 * Lists the operations the project variables tool accepts, with descriptions naming the arguments
 * each one needs.
 */
using System.ComponentModel;

namespace ElbeLia.AI.Chat.Tools.Variables;

internal enum ProjectVariablesAction
{
    [Description("Return variables in the project (see IncludeAllVariables).")]
    List,

    /// <summary>
    /// ListUsages and Update rely on a VariableId, which the descriptions say comes from a List
    /// call.
    /// </summary>
    [Description("List where a variable is used (requires VariableId from list). Shows the same references as the Variables dialog use count.")]
    ListUsages,

    [Description("Create a user variable.")]
    Create,

    [Description("Update a variable. Use VariableId; include fields to change.")]
    Update,

    [Description("Delete a user variable. Confirm with the user when references may exist.")]
    Delete
}
