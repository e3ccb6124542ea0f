using System;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Enums;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.UI;

/// <summary>
/// The dialog of a link's browser options: the window it opens in, the browser's controls and
/// the window's size (a custom width and height).
/// </summary>
public static class HyperlinkBrowserOptions
{
    private const int MinimumSize = 100;
    private const int MaximumSize = 4000;

    /// <summary>
    /// Shows the options for editing; on OK they are written into options, and true is returned.
    /// </summary>
    public static bool Show(IBrowserOptions options, IWin32Window owner)
    {
        if (options == null)
        {
            throw new ArgumentNullException(nameof(options));
        }

        using var form = new Form
        {
            Text = Properties.Resources.Browser,
            FormBorderStyle = FormBorderStyle.FixedDialog,
            StartPosition = owner == null ? FormStartPosition.CenterScreen : FormStartPosition.CenterParent,
            ShowInTaskbar = false,
            MinimizeBox = false,
            MaximizeBox = false,
            AutoSize = true,
            AutoSizeMode = AutoSizeMode.GrowAndShrink
        };

        var windowType = new MetroComboBox { Width = 220, DropDownStyle = ComboBoxStyle.DropDownList };
        windowType.LoadEnum(typeof(BrowserWindowType));
        windowType.SelectedEnum = options.Action;

        var controls = new MetroComboBox { Width = 220, DropDownStyle = ComboBoxStyle.DropDownList };
        controls.LoadEnum(typeof(BrowserControls));
        controls.SelectedEnum = options.BrowserControls;

        var windowSize = new MetroComboBox { Width = 220, DropDownStyle = ComboBoxStyle.DropDownList };
        windowSize.LoadEnum(typeof(BrowserWindowSize));
        windowSize.SelectedEnum = options.WindowSize;

        var width = new NumericUpDown { Minimum = MinimumSize, Maximum = MaximumSize, Width = 80, Value = Clamp(options.CustomWindowSize.Width) };
        var height = new NumericUpDown { Minimum = MinimumSize, Maximum = MaximumSize, Width = 80, Value = Clamp(options.CustomWindowSize.Height) };

        void UpdateCustomSize() => width.Enabled = height.Enabled = Equals(windowSize.SelectedEnum, BrowserWindowSize.Custom);
        windowSize.SelectedIndexChanged += (sender, e) => UpdateCustomSize();
        UpdateCustomSize();

        var layout = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Padding = new Padding(10) };
        layout.Controls.Add(new Label { Text = Properties.Resources.Browser, AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
        layout.Controls.Add(windowType, 1, 0);
        layout.Controls.Add(new Label { Text = Properties.Resources.WebObjectBrowserControlsToolTipTitle, AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
        layout.Controls.Add(controls, 1, 1);
        layout.Controls.Add(new Label { Text = Properties.Resources.WebObjectWindowSizeToolTipTitle, AutoSize = true, Anchor = AnchorStyles.Left }, 0, 2);
        layout.Controls.Add(windowSize, 1, 2);
        var sizePanel = new FlowLayoutPanel { AutoSize = true };
        sizePanel.Controls.Add(width);
        sizePanel.Controls.Add(new Label { Text = "x", AutoSize = true, Anchor = AnchorStyles.Left });
        sizePanel.Controls.Add(height);
        layout.Controls.Add(sizePanel, 1, 3);

        var okButton = new Button { Text = Zaldaren.Resources.Properties.Resources.OkButtonText, DialogResult = DialogResult.OK };
        var cancelButton = new Button { Text = Zaldaren.Resources.Properties.Resources.ButtonCancelText, DialogResult = DialogResult.Cancel };
        var buttons = new FlowLayoutPanel { FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill };
        buttons.Controls.Add(cancelButton);
        buttons.Controls.Add(okButton);
        layout.Controls.Add(buttons, 1, 4);

        form.Controls.Add(layout);
        form.AcceptButton = okButton;
        form.CancelButton = cancelButton;

        if (form.ShowDialog(owner) != DialogResult.OK)
        {
            return false;
        }

        if (windowType.SelectedEnum is BrowserWindowType action)
        {
            options.Action = action;
        }

        if (controls.SelectedEnum is BrowserControls browserControls)
        {
            options.BrowserControls = browserControls;
        }

        if (windowSize.SelectedEnum is BrowserWindowSize size)
        {
            options.WindowSize = size;
        }

        options.CustomWindowSize = new Size((int)width.Value, (int)height.Value);
        return true;
    }

    private static decimal Clamp(int value) => Math.Min(MaximumSize, Math.Max(MinimumSize, value));
}
