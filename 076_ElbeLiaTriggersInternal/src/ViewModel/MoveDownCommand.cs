using System.Linq;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    /// <summary>
    /// Command that moves triggers down a single order.
    /// </summary>
    internal sealed class MoveDownCommand : MoveCommand
    {
        /// <inheritdoc />
        protected override int Direction => 1;

        /// <summary>
        /// Initializes a new instance of the <see cref="MoveDownCommand"/> class.
        /// </summary>
        /// <inheritdoc />
        public MoveDownCommand(ITriggerGroupManager triggerGroupManager, ISelection selection, ITriggersUndoManager triggersUndoManager) : base(triggerGroupManager, selection, triggersUndoManager)
        {
        }

        /// <inheritdoc />
        public override bool CanExecute(object parameter)
        {
            // A scattered selection can always gather; a contiguous one needs its last item to be
            // able to move down.
            return base.CanExecute(parameter) &&
                   (!IsSelectionContinuous || selection.CurrentTriggers.Last().Context.TriggerItem.CanMoveDown);
        }
    }
}
