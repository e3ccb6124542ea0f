using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Design.Triggers.UI;

/// <summary>
/// The editor of an "execute JavaScript" trigger's script: a dialog with the script in a
/// multi-line box and OK and Cancel.
/// </summary>
public static class JavaScriptDialog
{
    /// <summary>
    /// Shows the script for editing; on OK the edited script is written back and true returned,
    /// on Cancel the script stays as it was.
    /// </summary>
    public static bool ShowJavaScriptDialog(ref string javaScript)
    {
        using var form = new Form
        {
            Text = Properties.Resources.JavaScript,
            FormBorderStyle = FormBorderStyle.Sizable,
            StartPosition = FormStartPosition.CenterParent,
            ShowInTaskbar = false,
            MinimizeBox = false,
            MaximizeBox = false,
            ClientSize = new Size(560, 380)
        };
        var textBox = new TextBox
        {
            Multiline = true,
            AcceptsReturn = true,
            AcceptsTab = true,
            WordWrap = false,
            ScrollBars = ScrollBars.Both,
            Font = new Font(FontFamily.GenericMonospace, 9f),
            Dock = DockStyle.Fill,
            Text = javaScript ?? string.Empty
        };
        var okButton = new Button { Text = Zaldaren.Resources.Properties.Resources.OkButtonText, DialogResult = DialogResult.OK, Width = 88 };
        var cancelButton = new Button { Text = Zaldaren.Resources.Properties.Resources.ButtonCancelText, DialogResult = DialogResult.Cancel, Width = 88 };
        var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Padding = new Padding(6) };
        buttons.Controls.Add(cancelButton);
        buttons.Controls.Add(okButton);
        form.Controls.Add(textBox);
        form.Controls.Add(buttons);
        form.CancelButton = cancelButton;

        if (form.ShowDialog() != DialogResult.OK)
        {
            return false;
        }

        javaScript = textBox.Text;
        return true;
    }
}
