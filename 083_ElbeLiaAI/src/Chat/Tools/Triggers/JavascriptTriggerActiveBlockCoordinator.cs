/*
 * Keeps one JavaScript trigger view model active per trigger Guid and records each choice, trigger
 * Guid to view model id, in a history object that undo groups can hold. ActivateBlock switches the
 * active view model for a Guid. RefreshActiveBlocks rebuilds all activation from the recorded
 * choices whenever that history is restored or slide or scene ownership messages arrive. The
 * project-level trigger added and removed events either activate a view model for a new trigger or
 * drop the record of a removed one, each inside its own undo group. Dispose detaches all of these
 * subscriptions.
 */
using Zaldaren.Reactive;
using Design = Zaldaren.Design;
using System.Collections.Generic;
using Undo = Zaldaren.Undo;
using System.Linq;
using System;

namespace ElbeLia.AI.Chat.Tools.Triggers;

/// <summary>
/// Coordinates active JavaScript trigger view state.
/// Only one JavaScript trigger per trigger Guid should be active in the document at a time.
/// </summary>
internal sealed class JavascriptTriggerActiveBlockCoordinator : IDisposable
{
    private readonly JavaScriptTriggerToolViewModelService streamingBlockService;
    private readonly ElbeLia.AI.Chat.ProjectModel.ProjectModelHelper projectModelHelper;
    private readonly IDisposable slideRemovedSubscription;
    /// <summary>
    /// Added to undo groups; its restore replaces the map and raises Restored, which runs
    /// RefreshActiveBlocks.
    /// </summary>
    private readonly JavascriptTriggerToolHistoryData blockViewHistory = new JavascriptTriggerToolHistoryData();
    private bool disposed;

    public JavascriptTriggerActiveBlockCoordinator(
        JavaScriptTriggerToolViewModelService streamingBlockService,
        ElbeLia.AI.Chat.ProjectModel.ProjectModelHelper projectModelHelper)
    {
        this.streamingBlockService = streamingBlockService;
        this.projectModelHelper = projectModelHelper;

        blockViewHistory.Restored += RefreshActiveBlocks!;

        Zaldaren.Design.ProjectFile.TriggerAdded += ProjectFile_TriggerAdded!;
        Zaldaren.Design.ProjectFile.TriggerRemoved += ProjectFile_TriggerRemoved!;

        slideRemovedSubscription = Zaldaren.ApplicationDispatcher.Messages
            .Observe(
                typeof(Zaldaren.Design.Slides.Messages.Added),
                typeof(Zaldaren.Design.Slides.Messages.Removed),
                typeof(Zaldaren.Design.Scene.Messages.OwnerChanged))
            .ObserveOnCurrentScheduler()
            .Subscribe(_ => RefreshActiveBlocks(this, EventArgs.Empty));
    }

    public void Dispose()
    {
        if (disposed)
        {
            return;
        }

        disposed = true;

        slideRemovedSubscription?.Dispose();

        blockViewHistory.Restored -= RefreshActiveBlocks!;

        Zaldaren.Design.ProjectFile.TriggerAdded -= ProjectFile_TriggerAdded!;
        Zaldaren.Design.ProjectFile.TriggerRemoved -= ProjectFile_TriggerRemoved!;
    }

    public void Reset()
    {
        // Only forgets the recorded choices; view models keep their current activation until the
        // next refresh or ActivateBlock.
        blockViewHistory.Clear();
    }

    public void ActivateBlock(
        UI.ViewModel.ToolViewModels.JavaScriptTriggerToolViewModel? jsTriggerToolViewModel,
        Guid triggerGuid,
        Undo.IUndoGroup undoGroup)
    {
        // The history object joins the group before SetActive changes it; a null group skips undo
        // tracking but still activates.
        undoGroup?.Add(blockViewHistory);

        // Deactivating every view model found for this Guid before activating the chosen one
        // leaves the chosen one as the only active view model among them.
        foreach (UI.ViewModel.ToolViewModels.JavaScriptTriggerToolViewModel? block in streamingBlockService.GetBlocksByTriggerGuid(triggerGuid))
        {
            block.Deactivate();
        }

        blockViewHistory.SetActive(triggerGuid, jsTriggerToolViewModel.Id);
        jsTriggerToolViewModel.Activate();
    }

    private void RefreshActiveBlocks(object sender, EventArgs e)
    {
        // Everything is deactivated first, so view models whose record a restore dropped end up
        // inactive.
        foreach (UI.ViewModel.ToolViewModels.JavaScriptTriggerToolViewModel? block in streamingBlockService.GetAllBlocks())
        {
            block.Deactivate();
        }

        // ToArray takes a snapshot because SetActive writes into the same map inside the loop.
        foreach (KeyValuePair<Guid, string> blockViewHistoryPair in blockViewHistory.GetActiveBlockViews().ToArray())
        {
            Guid triggerGuid = blockViewHistoryPair.Key;
            string blockViewModelId = blockViewHistoryPair.Value;

            UI.ViewModel.ToolViewModels.JavaScriptTriggerToolViewModel? blockWorkItem = streamingBlockService
                .GetBlocksByTriggerGuid(triggerGuid).FirstOrDefault(b => b.Id == blockViewModelId);

            // A record whose view model is gone, or whose slide no longer resolves, is skipped but
            // kept in the history, so a later refresh, for instance after a slide added message,
            // can activate it again.
            if (blockWorkItem == null
                || projectModelHelper.GetSlideBaseFromId(blockWorkItem.SlideId, false) == null)
            {
                continue;
            }

            blockViewHistory.SetActive(triggerGuid, blockWorkItem.Id);
            blockWorkItem.Activate();
        }
    }

    private void ProjectFile_TriggerAdded(object sender, Zaldaren.Design.Triggers.ITriggerBase addedTrigger)
    {
        // A trigger that already has a record keeps the existing choice; only an unrecorded
        // trigger gets its first registered view model activated.
        if (addedTrigger == null || blockViewHistory.ContainsTrigger(addedTrigger.Guid))
        {
            return;
        }

        UI.ViewModel.ToolViewModels.JavaScriptTriggerToolViewModel? block = streamingBlockService
            .GetBlocksByTriggerGuid(addedTrigger.Guid).FirstOrDefault();

        if (block is null)
        {
            return;
        }

        using Undo.IUndoGroup undoGroup = Undo.UndoExtensions.UndoManager.BeginUndoGrouping(
            Properties.Resources.JsTriggerToolRestoreUndoAction);

        ActivateBlock(block, addedTrigger.Guid, undoGroup);
    }

    private void ProjectFile_TriggerRemoved(object sender, Zaldaren.Design.Triggers.ITriggerBase removedTrigger)
    {
        if (removedTrigger == null || !blockViewHistory.ContainsTrigger(removedTrigger.Guid))
        {
            return;
        }

        foreach (UI.ViewModel.ToolViewModels.JavaScriptTriggerToolViewModel? blocks in
            streamingBlockService.GetBlocksByTriggerGuid(removedTrigger.Guid))
        {
            blocks.Deactivate();
        }

        using Undo.IUndoGroup undoGroup = Undo.UndoExtensions.UndoManager.BeginUndoGrouping(
            Properties.Resources.JsTriggerToolRestoreUndoAction);

        // The history joins the group before Remove, as in ActivateBlock, so the group holds the
        // map as it stood before the record was dropped.
        undoGroup.Add(blockViewHistory);

        blockViewHistory.Remove(removedTrigger.Guid);
    }
}
