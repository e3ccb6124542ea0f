using System.Windows.Forms;
using Zaldaren.Design.Triggers;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.UI;

/// <summary>
/// The dialog of a shape's hyperlink: the web address or file the link opens and the browser
/// options of the window it opens in. OK writes them into the link's trigger; Remove Hyperlink
/// answers Yes (offered only for a trigger that is already on a shape); Cancel changes nothing.
/// </summary>
public static class HyperlinkOptions
{
    public static DialogResult Show(ITriggerBase trigger)
    {
        ITriggerData data = trigger.Data;
        var openOptions = (IBrowserOptions)data.OpenOptions?.Clone();

        using var form = new Form
        {
            Text = trigger.Owner != null ? Properties.Resources.EditHyperlink : Properties.Resources.InsertHyperlink,
            FormBorderStyle = FormBorderStyle.FixedDialog,
            StartPosition = FormStartPosition.CenterParent,
            ShowInTaskbar = false,
            MinimizeBox = false,
            MaximizeBox = false,
            AutoSize = true,
            AutoSizeMode = AutoSizeMode.GrowAndShrink
        };

        var url = new MetroTextBox { Width = 320, Text = data.Open ?? string.Empty };
        var browserOptionsButton = new Button { Text = Properties.Resources.Browser, AutoSize = true, Enabled = openOptions != null };
        browserOptionsButton.Click += (sender, e) => HyperlinkBrowserOptions.Show(openOptions, form);

        var layout = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Padding = new Padding(10) };
        layout.Controls.Add(new Label { Text = Properties.Resources.FileOrUrl, AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
        layout.Controls.Add(url, 1, 0);
        layout.Controls.Add(browserOptionsButton, 1, 1);

        var okButton = new Button { Text = Zaldaren.Resources.Properties.Resources.OkButtonText, DialogResult = DialogResult.OK };
        var cancelButton = new Button { Text = Zaldaren.Resources.Properties.Resources.ButtonCancelText, DialogResult = DialogResult.Cancel };
        var removeButton = new Button { Text = Properties.Resources.RemoveHyperlink, DialogResult = DialogResult.Yes, AutoSize = true, Visible = trigger.Owner != null };
        var buttons = new FlowLayoutPanel { FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill };
        buttons.Controls.Add(cancelButton);
        buttons.Controls.Add(okButton);
        buttons.Controls.Add(removeButton);
        layout.Controls.Add(buttons, 1, 2);

        form.Controls.Add(layout);
        form.AcceptButton = okButton;
        form.CancelButton = cancelButton;

        DialogResult result = form.ShowDialog(Commands.Command.MainForm);
        if (result == DialogResult.OK)
        {
            data.Open = url.Text.Trim();
            if (openOptions != null)
            {
                data.OpenOptions = openOptions;
            }
        }

        return result;
    }
}
