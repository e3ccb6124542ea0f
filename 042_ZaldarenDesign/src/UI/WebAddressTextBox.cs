/*
 * Text box for web addresses that intercepts Shift+Insert and Ctrl+V. If the clipboard's Unicode
 * text contains "://", all existing text is selected first, so the pasted address replaces the
 * whole contents instead of being inserted at the caret.
 */
using System;
using System.Windows.Forms;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.UI
{
    public sealed class WebAddressTextBox : MetroTextBox
    {
        /// <summary>
        /// Declared with new, so it hides the base Paste rather than overriding it; ProcessCmdKey
        /// sends the paste shortcuts here.
        /// </summary>
        new void Paste()
        {
            IDataObject iData = ClipboardEx.GetDataObject();
            if (iData != null && iData.GetDataPresent(DataFormats.UnicodeText))
            {
                string s = (string)iData.GetData(DataFormats.UnicodeText);
                if (s.Contains("://", StringComparison.Ordinal))
                {
                    SelectAll();
                }
            }
            base.Paste();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == (Keys.Shift | Keys.Insert) || keyData == (Keys.Control | Keys.V))
            {
                Paste();
                // Returning true marks the key as handled, so the base paste does not run a second
                // time.
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
