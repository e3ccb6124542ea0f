using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// A list box whose items can be renamed in place. EditItem lays a text box over the item;
    /// Enter or leaving the box commits the text, Escape drops it. ItemTextChanged tells the
    /// handlers the new text; a handler that sets Cancel keeps the old one. The handler itself
    /// applies the text to the item, then the list redraws the item.
    /// </summary>
    public class ListBoxEx : ListBox
    {
        private TextBox editBox;
        private int editIndex = -1;

        /// <summary>Raised when an inline edit is committed, before the list shows the new text.</summary>
        public event ListBoxExEventHandler ItemTextChanged;

        /// <summary>Gets or sets whether EditItem may edit items in place; off by default.</summary>
        [System.ComponentModel.DefaultValue(false)]
        public bool InlineEditable { get; set; }

        /// <summary>Gets whether an item is being edited in place.</summary>
        public bool InlineEditing => editBox != null;

        /// <summary>
        /// Starts editing the given item in place. Does nothing for an item not in the list or
        /// when InlineEditable is off.
        /// </summary>
        public void EditItem(object item)
        {
            int index = item == null ? -1 : Items.IndexOf(item);
            if (index < 0 || !InlineEditable)
                return;

            EndEdit(false);
            SelectedIndex = index;
            editIndex = index;

            Rectangle bounds = GetItemRectangle(index);
            editBox = new TextBox
            {
                Text = GetItemText(item),
                Font = Font,
                BorderStyle = BorderStyle.FixedSingle,
                Bounds = new Rectangle(bounds.Left, bounds.Top, bounds.Width, Math.Max(bounds.Height, Font.Height + 4)),
            };
            editBox.KeyDown += EditBox_KeyDown;
            editBox.Leave += EditBox_Leave;
            Controls.Add(editBox);
            editBox.SelectAll();
            editBox.Focus();
        }

        /// <summary>Raises ItemTextChanged.</summary>
        protected virtual void OnItemTextChanged(ListBoxExEventArgs e)
        {
            ItemTextChanged?.Invoke(this, e);
        }

        private void EditBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.SuppressKeyPress = true;
                EndEdit(true);
            }
            else if (e.KeyCode == Keys.Escape)
            {
                e.SuppressKeyPress = true;
                EndEdit(false);
            }
        }

        private void EditBox_Leave(object sender, EventArgs e)
        {
            EndEdit(true);
        }

        private void EndEdit(bool commit)
        {
            TextBox box = editBox;
            if (box == null)
                return;

            // Cleared first: a message box shown by a handler takes the focus and raises Leave again.
            editBox = null;
            int index = editIndex;
            editIndex = -1;
            box.KeyDown -= EditBox_KeyDown;
            box.Leave -= EditBox_Leave;
            Controls.Remove(box);

            if (commit && index >= 0 && index < Items.Count)
            {
                var args = new ListBoxExEventArgs(index) { Item = Items[index], Text = box.Text };
                OnItemTextChanged(args);
                if (!args.Cancel)
                    RefreshItem(index);
            }

            box.Dispose();
            Focus();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                editBox?.Dispose();
            base.Dispose(disposing);
        }
    }
}
