using System.Windows.Forms;

namespace Zaldaren.Windows.Forms;

using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;

/// <summary>
/// Shows a message box; lets code that shows one be given another implementation.
/// </summary>
public interface IMessageBox
{
    DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon);

    DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon);

    DialogResult ShowWarning(string message, MessageBoxButtons buttons = MessageBoxButtons.OK);
}
