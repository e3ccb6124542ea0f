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
    public IToolViewModel? FromToolResult(IToolResult toolResult, IUndoGroup? undoGroup)
    {
        var key = toolResult is IToolGroupedResult ? typeof(IToolGroupedResult) : toolResult.GetType();
        if (!lifetimeScope.IsRegisteredWithKey<IToolViewModel>(key))
        {
            return null;
        }

        return lifetimeScope.ResolveKeyed<IToolViewModel>(key,
            new ResolvedParameter((parameter, _) => parameter.ParameterType.IsInstanceOfType(toolResult), (_, _) => toolResult),
            new ResolvedParameter((parameter, _) => parameter.ParameterType == typeof(IUndoGroup), (_, _) => undoGroup));
    }
}
