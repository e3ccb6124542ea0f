using System;
using System.Diagnostics.CodeAnalysis;
using Zaldaren.Design.Triggers;

namespace ElbeLia.AI.Chat.ProjectModel;

/// <summary>
/// The id that the assistant's context gives a project variable (variables[].id): the variable's
/// Guid, and back from such an id to the variable.
/// </summary>
internal static class VariableContextIdHelper
{
    public static string GetContextId(Guid variableGuid, IVariables? variables)
    {
        return (variables?.Find(variableGuid)?.Guid ?? variableGuid).ToString();
    }

    public static bool TryResolveVariable(IVariables? variables, string? id, [NotNullWhen(true)] out IVariable? variable, out string? error)
    {
        variable = null;
        if (variables is null)
        {
            error = "The project has no variables.";
            return false;
        }

        if (!Guid.TryParse(id, out var guid))
        {
            error = $"'{id}' is not a variable id. Use variables[].id.";
            return false;
        }

        variable = variables.Find(guid);
        error = variable is null ? $"Variable id '{id}' was not found. Use variables[].id." : null;
        return variable is not null;
    }
}
