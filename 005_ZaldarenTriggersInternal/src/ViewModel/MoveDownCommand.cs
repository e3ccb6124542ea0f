/*
 * Moves the selected trigger one place down its group, and only when its item allows it; with no
 * item there is no move.
 */
namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class MoveDownCommand : MoveCommand
    {
        public MoveDownCommand(ITriggerGroupManager triggerGroupManager, ISelection selection) : base(triggerGroupManager, selection)
        {
        }

        protected override bool CanMove => CurrentTriggerItem?.CanMoveDown ?? false;

        protected override int Direction => +1;
    }
}
