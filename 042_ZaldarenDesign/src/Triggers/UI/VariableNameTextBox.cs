/*
 * Name text box that checks pasted text: WndProc intercepts the paste message, and HandlePasted
 * decides whether to drop it.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
namespace Zaldaren.Design.Triggers.UI
{
    internal sealed class VariableNameTextBox : MetroTextBox
    {
        private const int WM_PASTE = 0x0302;

        protected override void WndProc(ref Message m)
        {
            // Marking the message handled and skipping base.WndProc discards the paste entirely.
            if (m.Msg == WM_PASTE && HandlePasted()) 
            { 
                m.Result = new IntPtr(1); 
                return; 
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Returns true to reject the paste. "_abc" or any text with a surrogate is dropped, while
        /// "a_b" or empty text pastes normally.
        /// </summary>
        private bool HandlePasted()
        {
            var clipboardText = System.Windows.Forms.Clipboard.GetText();
            if (!string.IsNullOrEmpty(clipboardText))
            {
                for (int i = 0; i < clipboardText.Length; i++)
                {
                    if (char.IsSurrogate(clipboardText[i]))
                    {
                        return true;
                    }
                    if (clipboardText[i] == '_' && i == 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
