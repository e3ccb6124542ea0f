/*
 * Implements IMessageBox by forwarding each call unchanged to the matching static MessageBoxEx
 * method. Module registers it and stores the instance in Instances.MessageBox.
 */
using System.Windows.Forms;
namespace Zaldaren.Windows.Forms;

using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;

public sealed class MessageBoxWrapper : IMessageBox
{
    /// <inheritdoc />
    public DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons,
        MessageBoxIcon icon) => MessageBoxEx.Show(owner, text, caption, buttons, icon);

    /// <inheritdoc />
    public DialogResult Show(string text, string caption, MessageBoxButtons buttons,
        MessageBoxIcon icon) => MessageBoxEx.Show(text, caption, buttons, icon);

    /// <inheritdoc />
    public DialogResult ShowWarning(string message, MessageBoxButtons buttons = MessageBoxButtons.OK)
        => MessageBoxEx.ShowWarning(message, buttons);
}
