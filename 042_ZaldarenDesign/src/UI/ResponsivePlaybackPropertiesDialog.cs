using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Model.Player;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.UI;

/// <summary>
/// The responsive playback options: for phones and for tablets, whether the player turns with the
/// device (landscape and portrait) or stays in portrait. The view only mirrors its two choices; the
/// view model reads and stores them.
/// </summary>
public sealed class ResponsivePlaybackPropertiesDialog : MetroDialog, IResponsivePlaybackPropertiesView
{
    private readonly MetroLabel labelPhone = new MetroLabel();
    private readonly MetroLabel labelTablet = new MetroLabel();
    private readonly MetroComboBox comboBoxPhone = new MetroComboBox();
    private readonly MetroComboBox comboBoxTablet = new MetroComboBox();

    public ResponsivePlaybackPropertiesDialog()
    {
        Text = Zaldaren.Resources.Properties.Resources.ResponsivePlaybackOptions;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        ClientSize = new Size(420, 150 + BottomPanelHeight);

        AddRow(labelPhone, comboBoxPhone, Properties.Resources.ResponsivePlaybackPhoneOrientation, 60);
        AddRow(labelTablet, comboBoxTablet, Properties.Resources.ResponsivePlaybackTabletOrientation, 110);
    }

    public ResponsivePlayerOrientation PhonePlayerOrientation
    {
        get => GetOrientation(comboBoxPhone);
        set => SetOrientation(comboBoxPhone, value);
    }

    public ResponsivePlayerOrientation TabletPlayerOrientation
    {
        get => GetOrientation(comboBoxTablet);
        set => SetOrientation(comboBoxTablet, value);
    }

    /// <summary>
    /// A label and its choice on one line: the first item lets the player turn with the device
    /// (<see cref="ResponsivePlayerOrientation.Auto"/>), the second keeps it in portrait.
    /// </summary>
    private void AddRow(MetroLabel label, MetroComboBox comboBox, string text, int top)
    {
        label.Text = text;
        label.AutoSize = true;
        label.Location = new Point(24, top + 4);

        comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
        comboBox.Items.Add(Zaldaren.Properties.Resources.LandscapeAndPortrait);
        comboBox.Items.Add(Zaldaren.Properties.Resources.PortraitOnly);
        comboBox.SelectedIndex = 0;
        comboBox.Location = new Point(180, top);
        comboBox.Width = 216;

        Controls.Add(label);
        Controls.Add(comboBox);
    }

    private static ResponsivePlayerOrientation GetOrientation(ComboBox comboBox) =>
        comboBox.SelectedIndex == 1 ? ResponsivePlayerOrientation.Portrait : ResponsivePlayerOrientation.Auto;

    private static void SetOrientation(ComboBox comboBox, ResponsivePlayerOrientation orientation) =>
        comboBox.SelectedIndex = orientation == ResponsivePlayerOrientation.Portrait ? 1 : 0;
}
