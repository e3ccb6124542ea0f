using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Windows.Forms.Spelling;

namespace Zaldaren.Windows.Forms;

/// <summary>
/// The dialog Memo shows: a rich text file, read-only, above the dialog buttons. With the agree
/// button the reader accepts the text with OK or declines it with Cancel; without it, OK only
/// closes the dialog.
/// </summary>
internal class MemoForm : BaseDialogForm
{
    internal readonly RichTextBoxEx richTextBox;

    private bool showAgreeButton;

    public MemoForm()
    {
        richTextBox = new RichTextBoxEx
        {
            Dock = DockStyle.Fill,
            ReadOnly = true,
            BorderStyle = BorderStyle.None,
            SpellCheckEnabled = false
        };
        Controls.Add(richTextBox);
        // In front of the bottom panel, so the text fills what the panel leaves.
        richTextBox.BringToFront();
        ClientSize = new Size(640, 480);
        ShowAgreeButton = false;
    }

    public bool ShowAgreeButton
    {
        get { return showAgreeButton; }
        set
        {
            showAgreeButton = value;
            cancelButton.Visible = value;
            PositionControls();
        }
    }
}
