/*
 * Deletes the selected trigger when the user confirms, then moves the selection to a nearby
 * trigger. The next trigger is chosen from the smallest scope that holds more than one trigger:
 * its trigger group, else its object group, else every trigger in the manager. The removal runs
 * inside a history transaction, which runs inside a trigger-operations update scope.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Windows.Forms;
using Zaldaren.Model;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class DeleteButton
    {
        private readonly ISelection selection;
        private readonly IHistoryProvider historyProvider;
        private readonly ITriggerOperations triggerOperations;
        private readonly ITriggerGroupManager triggerGroupManager;


        public bool Enabled => SelectedTrigger?.CanDelete == true;

        private ITrigger SelectedTrigger => selection.CurrentTrigger;


        public DeleteButton(ISelection selection, IHistoryProvider historyProvider, ITriggerOperations triggerOperations, ITriggerGroupManager triggerGroupManager)
        {
            this.selection = selection;
            this.historyProvider = historyProvider;
            this.triggerOperations = triggerOperations;
            this.triggerGroupManager = triggerGroupManager;
        }

        public void Click()
        {
            if (!Enabled || !ConfirmDelete())
                return;

            var context = triggerGroupManager.GetTriggerContext(selection.CurrentTrigger);

            List<ITrigger> allTriggers;

            // Example: in group [A, B, C], deleting B selects C. Deleting C leaves nothing after
            // it, so the fallback picks B, the last trigger that is not C.
            if (context.TriggerGroup.Items.Count > 1)
                allTriggers = context.TriggerGroup.Items.Select(item => item.Trigger).ToList();
            else if (context.TriggerObjectGroup.Groups.Count > 1)
                allTriggers = context.TriggerObjectGroup.Groups.SelectMany(objectGroup => objectGroup.Items.Select(item => item.Trigger)).ToList();
            else
                allTriggers = triggerGroupManager.Groups.SelectMany(group => group.Groups).SelectMany(group => group.Items).Select(item => item.Trigger).ToList();

            // Take(1) makes SingleOrDefault safe. The result is null only when the list holds no
            // other trigger, and the selection is then cleared.
            var nextAfterDeleteTrigger = 
                allTriggers.SkipWhile(trigger => !trigger.Equals(selection.CurrentTrigger)).Skip(1).Take(1).SingleOrDefault() 
                ?? allTriggers.LastOrDefault(trigger => !trigger.Equals(selection.CurrentTrigger));


            using (triggerOperations.BeginUpdate())
            {
                using (var transaction = historyProvider.History.BeginTransaction(Design.Properties.Resources.DeleteTriggerTransactionName))
                {
                    var trigger = SelectedTrigger;
                    // The triggers collection is recorded in the transaction before it changes.
                    transaction.Add(trigger.LegacyITrigger.Triggers);
                    // BeforeDeleteTrigger runs while the trigger is still in the collection. The
                    // project is told only after the removal.
                    trigger.LegacyTrigger.BeforeDeleteTrigger();
                    trigger.LegacyITrigger.Triggers.Remove(trigger.LegacyTrigger);
                    ProjectFile.Current.NotifyTriggerRemoved(trigger.LegacyTrigger);
                }
            }


            // Set after both scopes have ended, so the selection changes once the update and
            // transaction are complete.
            selection.CurrentTrigger = nextAfterDeleteTrigger;
        }

        private bool ConfirmDelete()
        {
            bool confirmDelete = Workspace.ConfirmTriggerDelete;

            if (!confirmDelete)
                return true;

            // The flag now starts false and becomes the state of the don't-ask-again check box
            // passed by ref.
            confirmDelete = !confirmDelete;

            if (MessageBoxEx.Show(Zaldaren.Resources.Properties.Resources.ConfirmDeleteTrigger, Zaldaren.Resources.Properties.Resources.Confirmation, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, ref confirmDelete, Zaldaren.Resources.Properties.Resources.DontAskAgain) ==
                System.Windows.Forms.DialogResult.No)
            {
                return false;
            }

            // Ticking the box (true) turns confirmation off. Answering No returns earlier and
            // leaves the setting unchanged.
            Workspace.ConfirmTriggerDelete = !confirmDelete;

            return true;
        }
    }
}
