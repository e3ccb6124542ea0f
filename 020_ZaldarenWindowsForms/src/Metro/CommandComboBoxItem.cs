/*
 * Wraps a command as a combo box item whose value is the command itself. The item is always
 * selectable and enabled, is never a header, and is 24 pixels tall with a middle-left image.
 */
using System.Drawing;

namespace Zaldaren.Windows.Forms.Metro
{
    public class CommandComboBoxItem : IMetroComboBoxItem
    {
        private readonly string description;
        public CommandComboBoxItem(ICommand command)
        {
            this.Command = command;
            // The text is read once here, while Image asks the command on every read; both calls
            // pass this item to the command.
            this.description = command.GetText(this);
        }

        public ICommand Command { get; }

        public object Value { get => Command; }

        public string Description { get => description; }

        public string Warning { get => string.Empty; }

        public bool CanSelect { get => true; }

        public bool IsHeader { get => false; }

        public bool IsEnabled { get => true; }

        public Image Image { get => Command.GetImage(this); }

        public System.Drawing.ContentAlignment ImageAlignment { get => ContentAlignment.MiddleLeft; }

        public int ItemHeight { get => 24; }

        /// <summary>
        /// Returning the description means anything that calls ToString shows the command's text.
        /// </summary>
        public override string ToString()
        {
            return Description;
        }
    }
}
