using System.Linq;
using Autofac;
using Autofac.Core;
using ElbeLia.AI.Chat.Tools;
using Zaldaren.Undo;

namespace ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;

/// <summary>
/// Makes the chat card of a tool's result: the view model registered for the result's type (for a
/// grouped result, the one registered for IToolGroupedResult), given the result and the undo
/// group of the tool's changes. A result type with no view model gets none.
/// </summary>
internal sealed class ToolViewModelFactory(ILifetimeScope lifetimeScope)
{
    /// <summary>
    /// Whether a view model is registered for the result's type.
    /// </summary>
    public bool CanCreate(IToolResult toolResult) =>
        toolResult != null && lifetimeScope.IsRegisteredWithKey<IToolViewModel>(KeyOf(toolResult));

    public IToolViewModel? FromToolResult(IToolResult toolResult, IUndoGroup? undoGroup)
    {
        var key = KeyOf(toolResult);
        if (!lifetimeScope.IsRegisteredWithKey<IToolViewModel>(key))
        {
            return null;
        }

        return lifetimeScope.ResolveKeyed<IToolViewModel>(key,
            new ResolvedParameter((parameter, _) => parameter.ParameterType.IsInstanceOfType(toolResult), (_, _) => toolResult),
            new ResolvedParameter((parameter, _) => parameter.ParameterType == typeof(IUndoGroup), (_, _) => undoGroup));
    }

    private static System.Type KeyOf(IToolResult toolResult) =>
        toolResult is IToolGroupedResult ? typeof(IToolGroupedResult) : toolResult.GetType();
}
