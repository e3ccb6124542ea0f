using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Windows.Forms;

/// <summary>
/// Shows a rich text document (such as the licence agreement) read-only. With the agree button the
/// user accepts with OK or declines with Cancel; without it the OK button only closes the window.
/// </summary>
internal sealed class MemoForm : MetroDialog
{
    internal readonly RichTextBox richTextBox = new()
    {
        ReadOnly = true,
        BorderStyle = BorderStyle.None,
        BackColor = SystemColors.Window,
        Location = new Point(24, 24),
        Size = new Size(552, 360),
        Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
    };

    public MemoForm()
    {
        ClientSize = new Size(600, 408 + BottomPanelHeight);
        Controls.Add(richTextBox);
        ShowAgreeButton = false;
    }

    public bool ShowAgreeButton
    {
        get => cancelButton.Visible;
        set => cancelButton.Visible = value;
    }
}
