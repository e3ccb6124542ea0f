/*
 * Multiline text box for the usage report that lets text be selected and copied but not changed,
 * even though ReadOnly is false. PreProcessMessage consumes every key-down except Ctrl+A and
 * Ctrl+C. The context menu offers only Copy and Select All. Escape and Tab are passed to the
 * hosting VariableUseDialog, which turns them into closing the dialog or moving focus.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;

using Keys = System.Windows.Forms.Keys;

namespace Zaldaren.Design.Triggers.UI
{
    [ToolboxItem(false)]
    public sealed class VariableUseTextBox : System.Windows.Forms.TextBox
    {
        public VariableUseTextBox()
        {
            Multiline = true;
            // ReadOnly stays false, and editing is blocked instead by consuming keystrokes in
            // PreProcessMessage.
            ReadOnly = false;
            ScrollBars = System.Windows.Forms.ScrollBars.Both;

            ContextMenuStrip = new CommandContextMenuStrip
            {
                Items =
                {
                    new CommandContextMenuStripItem(Copy)                    {
                        Image = StockResources.GetSharedImage(StockImages.ActionCopy16x16),
                        Text = Zaldaren.Resources.Properties.Resources.AndCopy
                    },
                    new CommandContextMenuStripItem(SelectAll)
                    {
                        Text = Properties.Resources.AndSelectAll
                    }
                }
            };


            // Copy is enabled only while some text is selected, so it never copies an empty
            // selection.
            ContextMenuStrip.Opening += (_, _) => ContextMenuStrip.Items[0].Enabled = SelectionLength > 0;
        }

        private void SelectAll()
        {
            // Focus is taken first so the selection becomes visible when the command comes from
            // the context menu.
            Focus();
            base.SelectAll();
        }

        private void SendKeysToParent(System.Windows.Forms.Keys keys)
        {
            // Keys are forwarded only when the direct parent is a VariableUseDialog, and are
            // dropped otherwise.
            if (Parent is VariableUseDialog)
            {
                (Parent as VariableUseDialog).ReActToKeys(keys);
            }
        }


        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
        {
            if (keyData == System.Windows.Forms.Keys.Escape)
            {
                // Escape is forwarded and is still passed to the base handling afterwards.
                SendKeysToParent(System.Windows.Forms.Keys.Escape);

            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        public override bool PreProcessMessage(ref System.Windows.Forms.Message msg)
        {
            // 256 is WM_KEYDOWN, so only key-down messages are filtered, and all other messages
            // follow the normal path.
            if (msg.Msg == 256)
            {
                // WParam carries the virtual-key code without modifiers, which is why modifiers
                // are read from ModifierKeys.
                var nonVirtualKeys = (Keys)(int)msg.WParam.ToInt64();

                // ModifierKeys must equal exactly Control, so Ctrl+Shift+A does not select all.
                if ((nonVirtualKeys == Keys.A) && ModifierKeys == Keys.Control)
                {
                    SelectAll();

                    return base.PreProcessMessage(ref msg);
                }

                if (nonVirtualKeys == Keys.Tab)
                {
                    SendKeysToParent(Keys.Tab);
                    return true;
                }
                if (nonVirtualKeys == Keys.Escape)
                {
                    SendKeysToParent(Keys.Escape);

                    return true;
                }

                // Ctrl+C goes through the normal handling, so the built-in copy still works.
                if ((nonVirtualKeys == Keys.C) && ModifierKeys == Keys.Control)
                {
                    return base.PreProcessMessage(ref msg);
                }

                // Every other key-down, including letters, Delete and arrow keys, is consumed
                // here, which keeps the text unchanged.
                return true;
            }
            return base.PreProcessMessage(ref msg);
        }
    }
}
