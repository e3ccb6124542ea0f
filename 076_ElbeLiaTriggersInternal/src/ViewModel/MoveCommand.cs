/*
 * Moves the selected triggers one place up or down inside their trigger group, and subclasses give
 * the direction and extra CanExecute checks. Every move happens inside one group-manager update
 * and one undo grouping. CanExecuteChanged fires whenever the selection changes or the group is
 * rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using MD = Zaldaren.Design;
using Zaldaren;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    /// <summary>
    /// Base class for a command the moves selected triggers within the current group.
    /// </summary>
    internal abstract class MoveCommand : ICommand
    {
        private readonly ITriggerGroupManager triggerGroupManager;
        protected readonly ISelection selection;
        private readonly ITriggersUndoManager triggersUndoManager;
        protected bool IsWithinSingleGroup
        {
            get
            {
                ITrigger[] triggers = selection.CurrentTriggers;
                ITriggerContext firstTriggerContext = triggers.First().Context;
                return triggers.All(trigger => trigger.Context.TriggerGroup.Equals(firstTriggerContext.TriggerGroup) && trigger.Context.TriggerObjectGroup.Equals(firstTriggerContext.TriggerObjectGroup));
            }
        }

        protected bool IsSelectionContinuous
        {
            get
            {
                ITrigger[] currentTriggers = selection.CurrentTriggers;
                if (currentTriggers.Length <= 1)
                {
                    return true;
                }

                // The first selected trigger's position is the base, and the selection counts as
                // continuous when every selected trigger lies fewer than Length places after it.
                // For example, three triggers at 4, 5 and 6 give offsets 0, 1 and 2, all under 3,
                // so the result is true; at 4, 5 and 8 the offset 4 fails.
                int firstIndex = triggerGroupManager.CurrentGroupResult.WrappedTriggers.IndexOf(currentTriggers.First());
                return currentTriggers.All(trigger => triggerGroupManager.CurrentGroupResult.WrappedTriggers.IndexOf(trigger) - firstIndex < currentTriggers.Length);
            }
        }

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Direction index should be changed when moving triggers.
        /// </summary>
        protected abstract int Direction { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MoveCommand"/> class.
        /// </summary>
        /// <param name="triggerGroupManager">The trigger group manager.</param>
        /// <param name="selection">The selection.</param>
        /// <param name="triggersUndoManager">The triggers undo manager.</param>
        protected MoveCommand(ITriggerGroupManager triggerGroupManager, ISelection selection,
            ITriggersUndoManager triggersUndoManager)
        {
            this.triggerGroupManager = triggerGroupManager;
            this.selection = selection;
            this.triggersUndoManager = triggersUndoManager;
            // A new selection or a rebuilt list (a move, an added or removed trigger) can change
            // whether the selection can move.
            selection.Updated += (_, __) => OnCanExecuteChanged();
            triggerGroupManager.WhenRebuilt.Subscribe(_ => OnCanExecuteChanged());
        }

        /// <inheritdoc />
        public virtual bool CanExecute(object parameter)
        {
            return selection.CurrentTrigger != null && IsWithinSingleGroup;
        }

        /// <inheritdoc />
        public void Execute(object parameter)
        {
            if (!CanExecute(parameter))
            {
                return;
            }

            // Moving down handles the selection from last to first, so the lowest trigger moves
            // out of the way before the one above it takes its slot.
            IEnumerable<ITrigger> OrderedTriggers() => Direction == 1 ? selection.CurrentTriggers.Reverse() : selection.CurrentTriggers;

            // This local copy of the group's items is updated after each move, so later target
            // indexes reflect earlier moves.
            List<ITriggerItem> groupItems = selection.CurrentTrigger.Context.TriggerGroup.Items.ToList();

            using (triggerGroupManager.BeginUpdate())
            using (triggersUndoManager.BeginUndoGrouping(MD.Properties.Resources.TriggerOrderChange))
                foreach (ITrigger trigger in OrderedTriggers())
                {
                    int desiredIndex = GetDesiredIndex(groupItems, trigger);
                    // A target already held by a selected trigger is skipped, which keeps a
                    // selected block pinned at a group edge: moving up from index 0 clamps back to
                    // 0, which is the trigger itself, so nothing moves.
                    if (selection.Contains(groupItems[desiredIndex].Trigger))
                    {
                        continue;
                    }

                    // The manager is given the legacy index of the trigger currently in the target
                    // slot, and then the local copy is changed to match.
                    triggerGroupManager.MoveTrigger(trigger.Context.TriggerItem, groupItems[desiredIndex].Trigger.LegacyTrigger.Index);
                    groupItems.Remove(trigger.Context.TriggerItem);
                    groupItems.Insert(desiredIndex, trigger.Context.TriggerItem);
                }
        }

        private void OnCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The result is the current index plus Direction, kept within 0 and Count - 1; index 3
        /// moving down in a 4-item group stays at 3.
        /// </summary>
        protected int GetDesiredIndex(IList<ITriggerItem> groupItems, ITrigger trigger) => 
            (groupItems.IndexOf(trigger.Context.TriggerItem) + Direction).Constrain(0, groupItems.Count - 1);
    }
}
