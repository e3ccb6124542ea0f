/*
 * Wraps a true or false value as a Metro combo box item that shows localized text, has no image or
 * warning, is always selectable and enabled, and has a fixed height of 24.
 */
using System.Drawing;
using Zaldaren.Design;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.Triggers.UI
{
    internal sealed class BooleanComboBoxItem : IMetroComboBoxItem
    {
        /// <summary>
        /// Value is set only from a bool in the constructor, so this cast holds.
        /// </summary>
        public string Description => BooleanInfo.ToLocalizedString((bool)Value);

        public string Warning => string.Empty;

        public object Value { get; private set; }

        public bool CanSelect => true;

        public bool IsHeader => false;

        public bool IsEnabled => true;

        public Image? Image => null;

        public ContentAlignment ImageAlignment => ContentAlignment.MiddleLeft;

        public int ItemHeight => 24;

        public BooleanComboBoxItem(bool value)
        {
            this.Value = value;
        }
    }
}
