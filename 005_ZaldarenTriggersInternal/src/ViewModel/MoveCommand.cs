/*
 * Base for commands that move the selected trigger one place within its trigger group. Subclasses
 * supply whether the move is allowed and the step. Execute finds the selected trigger's group and
 * takes the item at the current index plus Direction. It then asks the group manager to move the
 * trigger to that item. CanExecuteChanged is raised on selection, rebuild and sort events so that
 * bound controls check again.
 */
using Zaldaren.Collections.Generic;
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal abstract class MoveCommand : ICommand
    {
        public event EventHandler CanExecuteChanged;

        private readonly ITriggerGroupManager triggerGroupManager;
        private readonly ISelection selection;

        /// <summary>
        /// Null when the selected trigger has no context.
        /// </summary>
        protected ITriggerItem CurrentTriggerItem => triggerGroupManager.GetTriggerContext(selection.CurrentTrigger)?.TriggerItem;

        protected MoveCommand(ITriggerGroupManager triggerGroupManager, ISelection selection)
        {
            this.triggerGroupManager = triggerGroupManager;
            this.selection = selection;
            // A new selection or a rebuilt or re-sorted list can change whether the trigger can move.
            selection.Updated += (_, __) => OnCanExecuteChanged();
            triggerGroupManager.Rebuilt += (_, __) => OnCanExecuteChanged();
            triggerGroupManager.Sorted += (_, __) => OnCanExecuteChanged();
        }

        public bool CanExecute(object parameter)
        {
            return selection.CurrentTrigger != null && CanMove;
        }

        public void Execute(object parameter)
        {
            // Checks again because Execute can be called without a prior CanExecute.
            if (!CanExecute(parameter)) return;

            var triggerGroup = triggerGroupManager.GetTriggerContext(selection.CurrentTrigger).TriggerGroup;
            IReadOnlyList<ITriggerItem> items = triggerGroup.Items;
            int currentTriggerIndex = items.IndexOf(CurrentTriggerItem);
            // For example, an item at index 2 with Direction -1 is moved to the place of the item
            // at index 1.
            triggerGroupManager.MoveTrigger(CurrentTriggerItem, items[currentTriggerIndex + Direction]);
        }

        private void OnCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        protected abstract bool CanMove { get; }

        protected abstract int Direction { get; }
    }
}
