namespace ElbeLia.Triggers.Internal.ViewModel
{
    /// <summary>
    /// Command that moves triggers up a single order.
    /// </summary>
    internal sealed class MoveUpCommand : MoveCommand
    {
        /// <inheritdoc />
        protected override int Direction => -1;

        /// <summary>
        /// Initializes a new instance of the <see cref="MoveUpCommand"/> class.
        /// </summary>
        /// <inheritdoc />
        public MoveUpCommand(ITriggerGroupManager triggerGroupManager, ISelection selection,
            ITriggersUndoManager triggersUndoManager) : base(triggerGroupManager, selection, triggersUndoManager)
        {
        }

        /// <inheritdoc />
        public override bool CanExecute(object parameter)
        {
            // A contiguous selection needs its current trigger to be able to move up.
            return base.CanExecute(parameter) &&
                   (!IsSelectionContinuous || selection.CurrentTrigger.Context.TriggerItem.CanMoveUp);
        }
    }
}
