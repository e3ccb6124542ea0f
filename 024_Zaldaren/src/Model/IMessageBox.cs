using System.Windows.Forms;

namespace Zaldaren.Model;

/// <summary>
/// Shows a message box; the content library is handed one (plain or with links) by its caller.
/// </summary>
public interface IMessageBox
{
    DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon);

    DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon);
}
