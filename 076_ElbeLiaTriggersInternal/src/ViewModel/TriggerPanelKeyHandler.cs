/*
 * Translates key presses in the trigger panel into panel operations. Arrow keys move the current
 * selection, or with Shift alone run the move up or move down command. Backspace and Delete press
 * the delete button, Ctrl+C copies and Ctrl+A selects all triggers. Navigation and select-all both
 * flatten the group manager's nested groups into one trigger list in group order.
 */
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal sealed class TriggerPanelKeyHandler
    {
        private readonly ISelection selection;
        private readonly ITriggerClipboard triggerClipboard;
        private readonly DeleteButton deleteButton;
        private readonly ITriggerGroupManager triggerGroupManager;
        private readonly MoveUpCommand moveUpCommand;
        private readonly MoveDownCommand moveDownCommand;

        public TriggerPanelKeyHandler(ISelection selection, ITriggerClipboard triggerClipboard, DeleteButton deleteButton, ITriggerGroupManager triggerGroupManager, MoveUpCommand moveUpCommand, MoveDownCommand moveDownCommand)
        {
            this.selection = selection;
            this.triggerClipboard = triggerClipboard;
            this.deleteButton = deleteButton;
            this.triggerGroupManager = triggerGroupManager;
            this.moveUpCommand = moveUpCommand;
            this.moveDownCommand = moveDownCommand;
        }

        public void Handle(KeyEventArgs keyEventArgs)
        {
            switch (keyEventArgs.KeyCode)
            {
                // Up/Left
                case Keys.Up:
                case Keys.Left:
                    // Modifiers must equal Shift exactly, so Ctrl+Shift+Up falls through to plain
                    // navigation instead of running the move command.
                    if (keyEventArgs.Modifiers == Keys.Shift)
                    {
                        moveUpCommand.Execute(null);
                    }
                    else
                    {
                        SelectPrevious();
                    }
                    break;

                // Down/Right
                case Keys.Down:
                case Keys.Right:
                    if (keyEventArgs.Modifiers == Keys.Shift)
                    {
                        moveDownCommand.Execute(null);
                    }
                    else
                    {
                        SelectNext();
                    }
                    break;
                    
                // Backspace or Delete
                case Keys.Back:
                case Keys.Delete:
                    // Modifiers are ignored here, so Shift+Delete deletes too. The deletion goes
                    // through the button's Click rather than a command.
                    deleteButton.Click();
                    break;
                
                // Copy
                case Keys.C:
                    if (keyEventArgs.Modifiers == Keys.Control)
                    {
                        triggerClipboard.CopySelected();    
                    }
                    break;
                
                // Select all
                case Keys.A:
                    if (keyEventArgs.Modifiers == Keys.Control)
                    {
                        // Adds every trigger of every group to the existing selection. Keys other
                        // than those handled above are ignored.
                        selection.AddToSelection(triggerGroupManager.Groups.SelectMany(groups => groups.Groups).SelectMany(group => group.Items).Select(item => item.Trigger).ToArray());    
                    }
                    break;
            }
        }

        private void SelectNext() => SelectTrigger(1);

        private void SelectPrevious() => SelectTrigger(-1);

        private void SelectTrigger(int increment)
        {
            var triggers = triggerGroupManager.Groups.SelectMany(group => group.Groups).SelectMany(group => group.Items).Select(item => item.Trigger).ToList();
            // IndexOf gives -1 when the current trigger is not in the list, so Down or Right then
            // selects the first trigger and Up or Left does nothing. There is no wrap-around: with
            // three triggers and the last one current, 2 + 1 = 3 fails the bound check and the
            // selection stays.
            var index = triggers.IndexOf(selection.CurrentTrigger) + increment;
            if (0 <= index && index < triggers.Count)
            {
                selection.CurrentTrigger = triggers[index];
            }
        }
    }
}
