/*
 * A text box that keeps Enter for itself: IsInputKey returning true makes the control receive
 * Enter instead of dialog key handling.
 */
using System.Windows.Forms;
using Zaldaren.Windows.Forms.Spelling;

namespace ElbeLia.Storyboard
{
    public sealed class StoryboardTextBox : TextBoxEx
    {
        protected override bool IsInputKey(Keys keyData)
        {
            if (keyData == Keys.Return || keyData == Keys.Enter)
            {
                return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Suppressing the key press stops Enter from being passed on as a character after the
            // key-down handlers run.
            if (e.KeyCode == Keys.Enter)
            {
                e.SuppressKeyPress = true;
            }

            base.OnKeyDown(e);
        }
    }
}
