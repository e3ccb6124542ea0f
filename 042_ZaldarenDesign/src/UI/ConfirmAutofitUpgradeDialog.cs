using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Design.UI;

/// <summary>
/// Asks before a project's autofit settings are upgraded to the new defaults (the upgrade is kept
/// apart from undo; a backup of the project is saved first). OK upgrades, Cancel leaves the
/// project as it is.
/// </summary>
internal sealed class ConfirmAutofitUpgradeDialog : Form
{
    public ConfirmAutofitUpgradeDialog()
    {
        Text = Properties.Resources.UpgradeAutofit;
        FormBorderStyle = FormBorderStyle.FixedDialog;
        StartPosition = FormStartPosition.CenterParent;
        MinimizeBox = false;
        MaximizeBox = false;
        ShowInTaskbar = false;
        AutoSize = true;
        AutoSizeMode = AutoSizeMode.GrowAndShrink;
        Padding = new Padding(12);

        var message = new Label
        {
            Text = Properties.Resources.UpgradeAutofitTooltip,
            AutoSize = true,
            MaximumSize = new Size(420, 0),
            Margin = new Padding(0, 0, 0, 12),
        };
        var okButton = new Button { Text = Zaldaren.Resources.Properties.Resources.OkButtonText, DialogResult = DialogResult.OK, AutoSize = true };
        var cancelButton = new Button { Text = Zaldaren.Resources.Properties.Resources.ButtonCancelText, DialogResult = DialogResult.Cancel, AutoSize = true };
        var buttons = new FlowLayoutPanel
        {
            FlowDirection = FlowDirection.RightToLeft,
            AutoSize = true,
            Dock = DockStyle.Fill,
        };
        buttons.Controls.Add(cancelButton);
        buttons.Controls.Add(okButton);

        var layout = new TableLayoutPanel { ColumnCount = 1, AutoSize = true, Dock = DockStyle.Fill };
        layout.Controls.Add(message);
        layout.Controls.Add(buttons);
        Controls.Add(layout);

        AcceptButton = okButton;
        CancelButton = cancelButton;
    }
}
