using System.Windows.Forms;

namespace Zaldaren.Design.UI;

/// <summary>
/// The grid and guides dialog of the stage: snapping to the grid and to other objects, the grid's
/// display and spacing, the guides' display and lock. OK writes them to the stage and returns true.
/// </summary>
public static class GridAndGuides
{
    private const int MinimumSpacing = 1;
    private const int MaximumSpacing = 500;

    public static bool Show(Stage stage)
    {
        using var form = new Form
        {
            Text = Properties.Resources.GridsAndGuidesCommandText,
            FormBorderStyle = FormBorderStyle.FixedDialog,
            StartPosition = FormStartPosition.CenterParent,
            ShowInTaskbar = false,
            MinimizeBox = false,
            MaximizeBox = false,
            AutoSize = true,
            AutoSizeMode = AutoSizeMode.GrowAndShrink
        };

        var snapToGrid = new CheckBox { Text = Properties.Resources.SnapObjectsToGrid, AutoSize = true, Checked = stage.SnapObjectsToGrid };
        var snapToObjects = new CheckBox { Text = Properties.Resources.SnapObjectsToObjects, AutoSize = true, Checked = stage.SnapObjectsToObjects };
        var showGrid = new CheckBox { Text = Properties.Resources.Gridlines, AutoSize = true, Checked = stage.ShowGrid };
        var spacing = new NumericUpDown { Minimum = MinimumSpacing, Maximum = MaximumSpacing, Width = 80, Value = System.Math.Min(MaximumSpacing, System.Math.Max(MinimumSpacing, stage.GridSpacing)) };
        var showGuides = new CheckBox { Text = Properties.Resources.Guides, AutoSize = true, Checked = stage.ShowGuides };
        var lockGuides = new CheckBox { Text = Properties.Resources.LockGuides, AutoSize = true, Checked = stage.LockGuides };

        var layout = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Padding = new Padding(10) };
        layout.Controls.Add(snapToGrid, 0, 0);
        layout.Controls.Add(snapToObjects, 0, 1);
        layout.Controls.Add(showGrid, 0, 2);
        layout.Controls.Add(new Label { Text = Properties.Resources.GridSpacing, AutoSize = true, Anchor = AnchorStyles.Left }, 0, 3);
        layout.Controls.Add(spacing, 1, 3);
        layout.Controls.Add(showGuides, 0, 4);
        layout.Controls.Add(lockGuides, 0, 5);

        var okButton = new Button { Text = Zaldaren.Resources.Properties.Resources.OkButtonText, DialogResult = DialogResult.OK };
        var cancelButton = new Button { Text = Zaldaren.Resources.Properties.Resources.ButtonCancelText, DialogResult = DialogResult.Cancel };
        var buttons = new FlowLayoutPanel { FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill };
        buttons.Controls.Add(cancelButton);
        buttons.Controls.Add(okButton);
        layout.Controls.Add(buttons, 1, 6);

        form.Controls.Add(layout);
        form.AcceptButton = okButton;
        form.CancelButton = cancelButton;

        if (form.ShowDialog(stage) != DialogResult.OK)
        {
            return false;
        }

        stage.SnapObjectsToGrid = snapToGrid.Checked;
        stage.SnapObjectsToObjects = snapToObjects.Checked;
        stage.ShowGrid = showGrid.Checked;
        stage.GridSpacing = (long)spacing.Value;
        stage.ShowGuides = showGuides.Checked;
        stage.LockGuides = lockGuides.Checked;
        stage.Invalidate();
        return true;
    }
}
