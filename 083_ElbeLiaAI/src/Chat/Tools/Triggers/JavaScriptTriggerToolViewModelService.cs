/*
 * Keeps an in-memory list of JavaScript trigger tool view models and ignores null or already
 * registered entries. It answers lookups by view model id or by the Guid of the trigger each view
 * model carries, which the activation coordinator uses to find what to activate or deactivate.
 */
using System.Linq;
using System;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Tools.Triggers;

internal sealed class JavaScriptTriggerToolViewModelService
{
    private readonly List<UI.ViewModel.ToolViewModels.JavaScriptTriggerToolViewModel> blocks = new List<UI.ViewModel.ToolViewModels.JavaScriptTriggerToolViewModel>();

    public void Register(UI.ViewModel.ToolViewModels.JavaScriptTriggerToolViewModel block)
    {
        if (block == null || blocks.Contains(block))
        {
            return;
        }

        blocks.Add(block);
    }

    public UI.ViewModel.ToolViewModels.JavaScriptTriggerToolViewModel? GetBlock(string id)
    {
        return !string.IsNullOrEmpty(id) ? blocks.FirstOrDefault(b => b.Id == id) : null;
    }

    public IReadOnlyCollection<UI.ViewModel.ToolViewModels.JavaScriptTriggerToolViewModel> GetAllBlocks()
    {
        return blocks;
    }

    public IEnumerable<UI.ViewModel.ToolViewModels.JavaScriptTriggerToolViewModel> GetBlocksByTriggerGuid(Guid triggerGuid)
    {
        // The query is lazy and skips view models without a trigger, because the null-conditional
        // gives a null Guid that never equals triggerGuid.
        return blocks.Where(b => b.Trigger?.Guid == triggerGuid);
    }

    public void Reset()
    {
        blocks.Clear();
    }
}
