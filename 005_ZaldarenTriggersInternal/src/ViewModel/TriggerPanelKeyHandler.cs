/*
 * Turns key presses on the trigger panel into actions. Shift+Up and Shift+Down run the move
 * commands, and plain Up and Down step the selection. Delete clicks the delete button, and Ctrl+C
 * and Ctrl+V copy and paste through the trigger clipboard. Selection stepping rebuilds a flat list
 * of triggers from the group manager on every press and writes the neighbouring trigger back into
 * the shared selection.
 */
using System.Linq;
using System.Windows.Forms;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class TriggerPanelKeyHandler
    {
        private readonly ISelection selection;
        private readonly TriggerClipboard triggerClipboard;
        private readonly DeleteButton deleteButton;
        private readonly ITriggerGroupManager triggerGroupManager;
        private readonly MoveUpCommand moveUpCommand;
        private readonly MoveDownCommand moveDownCommand;

        public TriggerPanelKeyHandler(ISelection selection, TriggerClipboard triggerClipboard,
            DeleteButton deleteButton, ITriggerGroupManager triggerGroupManager,
            MoveUpCommand moveUpCommand,
            MoveDownCommand moveDownCommand)
        {
            this.selection = selection;
            this.triggerClipboard = triggerClipboard;
            this.deleteButton = deleteButton;
            this.triggerGroupManager = triggerGroupManager;
            this.moveUpCommand = moveUpCommand;
            this.moveDownCommand = moveDownCommand;
        }

        /// <summary>
        /// Keys with no case here, and letter keys without exactly the required modifier, fall
        /// through and do nothing.
        /// </summary>
        public void Handle(KeyEventArgs keyEventArgs)
        {
            switch (keyEventArgs.KeyCode)
            {
                case Keys.Up:
                    // The comparison is exact equality, so Ctrl+Shift+Up is not treated as a move
                    // and falls to the plain selection step.
                    if (keyEventArgs.Modifiers == Keys.Shift)
                    {
                        moveUpCommand.Execute(null);
                    }
                    else
                    {
                        SelectPrevious();
                    }
                    break;
                case Keys.Down:
                    if (keyEventArgs.Modifiers == Keys.Shift)
                    {
                        moveDownCommand.Execute(null);
                    }
                    else
                    {
                        SelectNext();                        
                    }
                    break;
                case Keys.Delete:
                    // Delete acts whatever modifiers are held.
                    deleteButton.Click();
                    break;
                case Keys.C:
                    // Only Control on its own counts; plain C or Ctrl+Shift+C is ignored.
                    if (keyEventArgs.Modifiers == Keys.Control)
                    {
                        triggerClipboard.CopySelected();
                    }
                    break;
                case Keys.V:
                    if (keyEventArgs.Modifiers == Keys.Control)
                    {
                        triggerClipboard.Paste();
                    }
                    break;
            }
        }

        private void SelectNext()
        {
            SelectTrigger(1);    
        }

        private void SelectPrevious()
        {
            SelectTrigger(-1);
        }

        /// <summary>
        /// Moves the selection by the given offset within the flattened trigger order, and leaves
        /// it unchanged at either end.
        /// </summary>
        private void SelectTrigger(int increment)
        {
            // The flat order is top-level group, then its subgroups, then their items, each in
            // enumeration order, so Up and Down cross group boundaries.
            var triggers = triggerGroupManager.Groups
                .SelectMany(group => group.Groups)
                .SelectMany(group => group.Items)
                .Select(item => item.Trigger)
                .ToList();
            
            // When the current trigger is not in the list, IndexOf gives -1: Down then lands on
            // index 0 and selects the first trigger, while Up gives -2 and changes nothing.
            var indexOfSelection = triggers.IndexOf(selection.CurrentTrigger);

            var indexOfRequestedTrigger = indexOfSelection + increment;

            // Example with three triggers and the selection at index 2: Down gives 3, which is not
            // below Count 3, so the selection stays.
            if (0 <= indexOfRequestedTrigger && indexOfRequestedTrigger < triggers.Count)
            {
                selection.CurrentTrigger = triggers[indexOfRequestedTrigger];
            }
        }
    }
}
