/*
 * Deletes the selected triggers after an optional confirmation, then selects a neighbouring
 * trigger. Click removes every deletable selected trigger from its owner's trigger collection
 * inside one operations update and one undo group. The trigger to select afterwards is chosen
 * before deletion from the list around the selection. It is kept only if it belongs to the same
 * trigger group as the last selected trigger.
 */
using System.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Windows.Forms;
using System.Collections.Generic;
using System.Linq;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class DeleteButton
{
    private readonly ISelection selection;
    private readonly ITriggerOperations triggerOperations;
    private readonly ITriggerGroupManager triggerGroupManager;
    private readonly ITriggersUndoManager triggersUndoManager;

    public bool Enabled => this.selection.CurrentTriggers.Any(trigger => trigger.CanDelete);

    private bool HasMultipleTriggers => this.selection.CurrentTriggers.Length > 1;

    public DeleteButton(
        ISelection selection,
        ITriggerOperations triggerOperations,
        ITriggerGroupManager triggerGroupManager,
        ITriggersUndoManager triggersUndoManager)
    {
        this.selection = selection;
        this.triggerOperations = triggerOperations;
        this.triggerGroupManager = triggerGroupManager;
        this.triggersUndoManager = triggersUndoManager;
    }

    public void Click()
    {
        if (!this.Enabled || !this.ConfirmDelete())
        {
            return;
        }

        List<ITrigger> triggers = this.GetTriggersInContext();

        // Example: with triggers A, B, C and only B selected, SkipWhile skips nothing and A is
        // picked; with A and B selected, C is picked; with all three selected, both queries find
        // nothing and the result is null.
        var triggerToSelect = triggers.SkipWhile(trigger => this.selection.Contains(trigger)).Take(1).SingleOrDefault()
            ?? triggers.LastOrDefault(trigger => !this.selection.Contains(trigger));

        ITrigger lastTrigger = this.selection.CurrentTriggers.Last();
        if (triggerToSelect is not null && !lastTrigger.Context.TriggerGroup.Items.Any(item => triggerToSelect.Guid.Equals(item.Trigger.Guid)))
        {
            triggerToSelect = null;
        }

        using (this.triggerOperations.BeginUpdate())
        using (var group = this.triggersUndoManager.BeginUndoGrouping(this.HasMultipleTriggers ? ElbeLia.Triggers.Properties.Resources.Delete_Triggers : Zaldaren.Design.Properties.Resources.DeleteTriggerTransactionName))
        {
            var triggersToDelete = this.selection.CurrentTriggers.Where(trigger => trigger.CanDelete).ToArray();
            // Each distinct owner's trigger collection is added to the undo group once, before the
            // removal loop below changes any of them.
            var objects = triggersToDelete.Select(trigger => trigger.WrapperOwner).Distinct();
            foreach (var context in objects)
            {
                group.Add(context.Triggers);
            }

            foreach (var trigger in triggersToDelete)
            {
                trigger.LegacyTrigger.BeforeDeleteTrigger();
                trigger.WrapperOwner.Triggers.Remove(trigger.LegacyTrigger);
                ProjectFile.Current.NotifyTriggerRemoved(trigger.LegacyTrigger);
            }
        }

        // The selection is set only after both using scopes have ended.
        this.selection.CurrentTrigger = triggerToSelect;
    }

    private bool ConfirmDelete()
    {
        if (!Workspace.ConfirmTriggerDelete)
        {
            return true;
        }

        var dontAskAgain = false;
        string message = Zaldaren.Resources.Properties.Resources.ConfirmDeleteTrigger;
        if (this.HasMultipleTriggers)
        {
            message = ElbeLia.Triggers.Properties.Resources.ConfirmDeleteTriggers;
        }

        if (MessageBoxEx.Show(message, Zaldaren.Resources.Properties.Resources.Confirmation, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, ref dontAskAgain, Zaldaren.Resources.Properties.Resources.DontAskAgain) != DialogResult.Yes)
        {
            return false;
        }

        // Reached only on a Yes answer; the setting stores the opposite of the checkbox, so
        // ticking it turns later prompts off, and any other answer leaves the setting unchanged.
        Workspace.ConfirmTriggerDelete = !dontAskAgain;
        return true;
    }

    private List<ITrigger> GetTriggersInContext()
    {
        // The first selected trigger's context decides the candidate list: its own group when that
        // has more than one item, else all groups of its object when there are several, else every
        // item of every group the manager knows.
        ITriggerContext context = this.selection.CurrentTriggers.First().Context;
        if (context.TriggerGroup.Items.Count > 1)
        {
            return context.TriggerGroup.Items.Select(item => item.Trigger).ToList();
        }

        if (context.TriggerObjectGroup.Groups.Count > 1)
        {
            return context.TriggerObjectGroup.Groups.SelectMany(objectGroup => objectGroup.Items.Select(item => item.Trigger)).ToList();
        }

        return this.triggerGroupManager.Groups.SelectMany(group => group.Groups).SelectMany(group => group.Items).Select(item => item.Trigger).ToList();
    }
}
