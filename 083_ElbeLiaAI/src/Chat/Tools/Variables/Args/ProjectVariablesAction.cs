/*
 * Actions for the project variables tool. ListUsages needs a VariableId taken from List, so List
 * comes first; Update also works by VariableId, and Delete asks the model to confirm with the user
 * when references may exist.
 */
using System.ComponentModel;

namespace ElbeLia.AI.Chat.Tools.Variables.Args;

internal enum ProjectVariablesAction
{
   [DescriptionAttribute("Return variables in the project (see IncludeAllVariables).")]
   List,
   [DescriptionAttribute("List where a variable is used (requires VariableId from list). Shows the same references as the Variables dialog use count.")]
   ListUsages,
   [DescriptionAttribute("Create a user variable.")]
   Create,
   [DescriptionAttribute("Update a variable. Use VariableId; include fields to change.")]
   Update,
   [DescriptionAttribute("Delete a user variable. Confirm with the user when references may exist.")]
   Delete
}
