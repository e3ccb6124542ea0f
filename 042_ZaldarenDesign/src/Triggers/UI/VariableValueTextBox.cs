/*
 * Blocks a paste when the clipboard text contains surrogate characters, which is the rule
 * ValidateDefaultValue applies to default values, and leaves every other paste to the base
 * handler.
 */
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.Triggers.UI
{
    internal sealed class VariableValueTextBox : MetroTextBox
    { 
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0x0302 /* WM_PASTE */)
            {
                // Setting a result and returning before the base handler means nothing is
                // inserted. Any other paste proceeds normally.
                if (HandlePasted())
                {
                    m.Result = new System.IntPtr(1);
                    return;
                }


            }

            base.WndProc(ref m);
        }

        private bool HandlePasted()
        {
            var text = System.Windows.Forms.Clipboard.GetText();

            if (!string.IsNullOrEmpty(text))
            {
               return text.Any(char.IsSurrogate);
            }

            return false;
        }
    }
}
