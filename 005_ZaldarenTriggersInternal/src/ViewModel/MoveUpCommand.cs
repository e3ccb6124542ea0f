/*
 * Moves the selected trigger one place up its group, and only when its item allows it; with no
 * item there is no move.
 */
namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class MoveUpCommand : MoveCommand
    {
        public MoveUpCommand(ITriggerGroupManager triggerGroupManager, ISelection selection) : base(triggerGroupManager, selection)
        {
        }

        protected override bool CanMove => CurrentTriggerItem?.CanMoveUp ?? false;

        protected override int Direction => -1;
    }
}
