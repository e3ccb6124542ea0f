using System;
using System.Windows.Forms;

///////////////////////////////////////////////////////
///
///   Subclassed TextBox to intercept WinProc
///     that allow for us to selectively allow
///     keypresses to pass.
/// 
///   Specifically, we watch for key events for the use
///    of the "V" key with ctrl to allow paste.
/// 
//////////////////////////////////////////////////////

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Tracks whether Ctrl or Shift is currently held down by watching raw key-down and key-up
    /// messages, so that paste shortcuts can be intercepted before the base TextBox handles them.
    /// </summary>
    internal class TextBoxEx : TextBox
    {
        /// <summary>
        /// These flags are set on key-down and cleared only on the matching key-up. If focus leaves
        /// while a modifier is held, the flag can stay set until that key's next key-up arrives
        /// here.
        /// </summary>
        private bool prevIsControl = false;
        private bool prevIsShift = false;

        protected override void WndProc(ref Message m)
        {
            IDataObject iData = null;
            bool fHandled = false;

            switch (m.Msg)
            {
                case 0x100: //  WM_KEYDOWN

                    if ((int)m.WParam == 0x11) // VK_CONTROL pressed
                        prevIsControl = true;
                    else if ((int)m.WParam == 0x10) //  VK_SHIFT pressed
                        prevIsShift = true;
                    else if (prevIsControl && (int)m.WParam == 0x56) // 'V'
                    {
                        // Control-V: Capture the Clipboard text and paste it if valid.
                        iData = Clipboard.GetDataObject();

                        // Casts the clipboard text to string. If the clipboard holds no text,
                        // PerformPaste receives null and rejects it.
                        fHandled = PerformPaste((string)iData.GetData(DataFormats.Text));
                    }
                    else if (prevIsShift && (int)m.WParam == 0x2D) // 'SHIFT+INSERT'
                    {
                        // Shift-Insert: Capture the Clipboard text and paste it if valid.
                        iData = Clipboard.GetDataObject();

                        fHandled = PerformPaste((string)iData.GetData(DataFormats.Text));
                    }

                    break;

                case 0x101: //  WM_KEYUP
                    if ((int)m.WParam == 0x11) // VK_CONTROL released
                        prevIsControl = false;
                    else if ((int)m.WParam == 0x10) //  VK_SHIFT released
                        prevIsShift = false;

                    break;
                // 770 is 0x302. This catches pastes made through the context menu or a sent
                // message, which never show up as key presses.
                case 770: //  WM_PASTE
                    iData = Clipboard.GetDataObject();

                    fHandled = PerformPaste((string)iData.GetData(DataFormats.Text));
                    break;
            }

            // A handled message is not passed to the base class, so the default paste does not
            // also run after ours.
            if (fHandled)
                m.Result = new IntPtr(0);
            else
            {
                base.WndProc(ref m);
            }
        }

        /// <summary>
        /// Sets the new text content if the text is fully verified.
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private bool PerformPaste(string text)
        {
            // Replaces the whole text rather than inserting at the caret, so a paste always leaves
            // at most eight hex digits in the box.
            if (AllCharactersValid(text))
            {
                Text = text;
            }

            // Returns true even when the text was rejected. The paste is therefore swallowed
            // rather than falling through to the default paste.
            return true;

        }

        /// <summary>
        /// Only allow up to eight hexadecimal characters.
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        private static bool AllCharactersValid(string val)
        {
            string[] hex = new string[] {
                "0",
                "1",
                "2",
                "3",
                "4",
                "5",
                "6",
                "7",
                "8",
                "9",
                "A",
                "B",
                "C",
                "D",
                "E",
                "F",
                "a",
                "b",
                "c",
                "d",
                "e",
                "f",};

            // A missing clipboard text counts as invalid. An empty string passes, because the loop
            // never runs.
            if (val == null)
                return false;

            // Eight digits covers a full AARRGGBB value, for example "FF00FF00".
            if (val.Length > 8)
                return false;

            bool hasMatch = false;
            for (int j = 0; j < val.Length; j++)
            {
                for (int i = 0; i < hex.Length; i++)
                {
                    if (val[j].ToString() == hex[i].ToString())
                    {
                        hasMatch = true;
                        break;
                    }
                }

                if (!hasMatch)
                    return false;

                // Resets the flag for each character, so every character must match on its own.
                hasMatch = false;

            }

            return true;

        }
    }
}
