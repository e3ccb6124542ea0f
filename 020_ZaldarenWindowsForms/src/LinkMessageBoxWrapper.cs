using System.Windows.Forms;
using Zaldaren.Configuration;

namespace Zaldaren.Windows.Forms;

using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;

/// <summary>
/// Exposes <see cref="LinkMessageBox"/> through <see cref="ILinkMessageBox"/>; calls without an
/// owner take <see cref="MessageBoxEx.Owner"/> and a warning is captioned with the product name, as MessageBoxEx does.
/// </summary>
public sealed class LinkMessageBoxWrapper : ILinkMessageBox, IMessageBox
{
    /// <inheritdoc />
    public DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons,
        MessageBoxIcon icon)
    {
        using LinkMessageBox box = new(text, caption, buttons, icon)
        {
            StartPosition = owner is null ? FormStartPosition.CenterScreen : FormStartPosition.CenterParent,
        };
        LinkMessageBox.PlaySound(icon);
        return box.ShowDialog(owner);
    }

    /// <inheritdoc />
    public DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        => Show(MessageBoxEx.Owner, text, caption, buttons, icon);

    /// <inheritdoc />
    public DialogResult ShowWarning(string message, MessageBoxButtons buttons = MessageBoxButtons.OK)
        => Show(MessageBoxEx.Owner, message, AssemblyEx.GetEntryAssemblyProductName(), buttons, MessageBoxIcon.Warning);
}
