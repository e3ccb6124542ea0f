using System.Windows.Forms;

namespace Zaldaren.Windows.Forms;

using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;

/// <summary>
/// Shows a message box whose text may hold links.
/// </summary>
public interface ILinkMessageBox
{
    DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon);

    DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon);

    DialogResult ShowWarning(string message, MessageBoxButtons buttons = MessageBoxButtons.OK);
}
