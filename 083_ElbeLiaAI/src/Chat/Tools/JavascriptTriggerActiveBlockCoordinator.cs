/*
 * Tracks which JavaScript trigger tool block is active for each trigger Guid and keeps the view
 * models in step with that record. The constructor hooks the history's Restored event, the
 * ProjectFile trigger events and the slide Added, Removed and OwnerChanged messages, and Dispose
 * unhooks all of them once. Adding a trigger that has no record activates its first block inside a
 * new undo group. Removing a recorded trigger deactivates its blocks and drops the record, also
 * undoably. A refresh rebuilds activation from the history.
 */
using ElbeLia.AI.Chat.Tools.Triggers;
using Zaldaren.Design.DataModel.BackgroundAudio;
using System;
using System.Linq;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Design;
using static Zaldaren.Design.Slides.Messages;
using static Zaldaren.Design.Scene.Messages;
using Zaldaren.Design.Triggers;
using Zaldaren.Reactive;
using ElbeLia.AI.Chat.ProjectModel;
using ElbeLia.AI.Chat.UI.ViewModel.ToolViewModels;
using ElbeLia.AI.Properties;
using Zaldaren.Undo;

namespace ElbeLia.AI.Chat.Tools;

internal sealed class JavascriptTriggerActiveBlockCoordinator : IDisposable
{
    private readonly JavaScriptTriggerToolViewModelService streamingBlockService;
    private readonly ProjectModelHelper projectModelHelper;
    private readonly IDisposable? slideRemovedSubscription;
    /// <summary>
    /// Maps each trigger Guid to the id of its active block. It is added to an undo group before
    /// each change, and its Restored event drives RefreshActiveBlocks.
    /// </summary>
    private readonly JavascriptTriggerToolHistoryData blockViewHistory = new();
    private bool disposed;

    public JavascriptTriggerActiveBlockCoordinator(
        JavaScriptTriggerToolViewModelService streamingBlockService,
        ProjectModelHelper projectModelHelper)
    {
        this.streamingBlockService = streamingBlockService;
        this.projectModelHelper = projectModelHelper;

        // Dispose removes these handlers. Without that, the event sources keep referencing this
        // instance and keep calling it.
        blockViewHistory.Restored += RefreshActiveBlocks;
        ProjectFile.TriggerAdded += ProjectFile_TriggerAdded;
        ProjectFile.TriggerRemoved += ProjectFile_TriggerRemoved;

        // When a slide is added/removed plus ownership moved, we need to refresh everything to make sure the 
        // correct blocks are active
        slideRemovedSubscription = Messages
            .Observe(typeof(Added), typeof(Removed), typeof(OwnerChanged))
            .ObserveOnCurrentScheduler()
            .Subscribe(_ => RefreshActiveBlocks(this, EventArgs.Empty));
    }

    public void Dispose()
    {
        if (disposed)
        {
            return;
        }

        // The flag is set first so that any later Dispose call returns immediately.
        disposed = true;
        slideRemovedSubscription?.Dispose();
        blockViewHistory.Restored -= RefreshActiveBlocks;
        ProjectFile.TriggerAdded -= ProjectFile_TriggerAdded;
        ProjectFile.TriggerRemoved -= ProjectFile_TriggerRemoved;
    }

    /// <summary>
    /// This clears only the recorded history and leaves the current activation state of the blocks
    /// unchanged.
    /// </summary>
    public void Reset() => blockViewHistory.Clear();

    public void ActivateBlock(JavaScriptTriggerToolViewModel jsTriggerToolViewModel, Guid triggerGuid,
        IUndoGroup? undoGroup)
    {
        // The history joins the group before SetActive changes it. With a null group, the change
        // is recorded in no group.
        undoGroup?.Add(blockViewHistory);

        // Deactivate other blocks
        foreach (var block in streamingBlockService.GetBlocksByTriggerGuid(triggerGuid))
        {
            block.Deactivate();
        }

        blockViewHistory.SetActive(triggerGuid, jsTriggerToolViewModel.Id);
        jsTriggerToolViewModel.Activate();
    }

    /// <summary>
    /// Every block is deactivated first, so only blocks named in the history end up active.
    /// </summary>
    private void RefreshActiveBlocks(object? sender, EventArgs e)
    {
        // Deactivate all
        foreach (var block in streamingBlockService.GetAllBlocks())
        {
            block.Deactivate();
        }

        // Restore each trigger's recorded active block, but only when that block's slide still exists.
        foreach (var (triggerGuid, blockViewModelId) in blockViewHistory.GetActiveBlockViews().ToArray())
        {
            // The pairs are iterated over a ToArray snapshot because SetActive writes to the same
            // history during the loop. Entries whose block or slide is missing stay recorded but
            // inactive, so a later refresh can revive them.
            var block = streamingBlockService.GetBlocksByTriggerGuid(triggerGuid)
                .FirstOrDefault(b => b.Id == blockViewModelId);

            if (block is not null && projectModelHelper.GetSlideBaseFromId(block.SlideId) is not null)
            {
                blockViewHistory.SetActive(triggerGuid, block.Id);
                block.Activate();
            }
        }
    }

    private void ProjectFile_TriggerAdded(object? sender, ITriggerBase? addedTrigger)
    {
        // A trigger that already has a record keeps its recorded block rather than switching to
        // the first block found.
        if (addedTrigger == null || blockViewHistory.ContainsTrigger(addedTrigger.Guid))
        {
            return;
        }

        var block = streamingBlockService.GetBlocksByTriggerGuid(addedTrigger.Guid).FirstOrDefault();
        if (block == null)
        {
            return;
        }

        // The using statement closes the grouping when the handler returns, so activating the
        // block becomes one undo step.
        using var undoGroup = UndoExtensions.UndoManager.BeginUndoGrouping(Resources.JsTriggerToolRestoreUndoAction);
        ActivateBlock(block, addedTrigger.Guid, undoGroup);
    }

    private void ProjectFile_TriggerRemoved(object? sender, ITriggerBase? removedTrigger)
    {
        // Only triggers with a recorded active block need cleanup.
        if (removedTrigger == null || !blockViewHistory.ContainsTrigger(removedTrigger.Guid))
        {
            return;
        }

        foreach (var block in streamingBlockService.GetBlocksByTriggerGuid(removedTrigger.Guid))
        {
            block.Deactivate();
        }

        using var undoGroup = UndoExtensions.UndoManager.BeginUndoGrouping(Resources.JsTriggerToolRestoreUndoAction);
        // The history joins the group before Remove changes it, so undoing the group can bring the
        // record back.
        undoGroup.Add(blockViewHistory);
        blockViewHistory.Remove(removedTrigger.Guid);
    }
}
