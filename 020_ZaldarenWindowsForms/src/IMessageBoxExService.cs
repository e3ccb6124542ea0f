using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms;

using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;

/// <summary>
/// Shows the program's message boxes and returns the button the user pressed. <c>source</c> names
/// the calling member and file.
/// </summary>
public interface IMessageBoxExService
{
    DialogResult Show(string source, IWin32Window owner, string text);

    DialogResult Show(string source, IWin32Window owner, string text, string caption);

    DialogResult Show(string source, IWin32Window owner, string text, string caption, MessageBoxButtons buttons);

    DialogResult Show(string source, IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon,
        string[] buttonText = null, bool messageHasLinks = false, InProductContentId? inProductContentId = null, Size maximumSize = default,
        Image customIcon = null);

    DialogResult Show(string source, IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon,
        MessageBoxDefaultButton defaultButton);

    DialogResult Show(string source, IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon,
        MessageBoxDefaultButton defaultButton, string[] buttonText);

    DialogResult Show(string source, IWin32Window owner, string text, ref bool isChecked, string checkBoxText);

    DialogResult Show(string source, IWin32Window owner, string text, string caption, ref bool isChecked, string checkBoxText);

    DialogResult Show(string source, IWin32Window owner, string text, string caption, MessageBoxButtons buttons, ref bool isChecked,
        string checkBoxText);

    DialogResult Show(string source, IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon,
        ref bool isChecked, string checkBoxText, bool messageHasLinks = false);

    DialogResult Show(string source, IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon,
        MessageBoxDefaultButton defaultButton, ref bool isChecked, string checkBoxText);
}
