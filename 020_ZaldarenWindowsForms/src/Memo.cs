/*
 * Shows a modal MemoForm with the given caption, loading fileName into its rich text box only if
 * the file exists, and returns true only when the dialog ends with OK.
 */
using System.IO;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms;

public static class Memo
{
    public static bool Show(IWin32Window parentWindow, string caption, string fileName, bool showAgreeButton = false)
    {
        using (var form = new MemoForm())
        {
            form.Text = caption;
            form.ShowAgreeButton = showAgreeButton;

            if (File.Exists(fileName))
            {
                form.richTextBox.LoadFile(fileName);
            }

            return form.ShowDialog(parentWindow) == DialogResult.OK;
        }
    }
}
