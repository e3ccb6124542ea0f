using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms.Metro;

using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;

/// <summary>
/// The Metro message box: an icon, the message, an optional check box and a row of buttons in
/// the bottom panel, one for each result of <see cref="Buttons"/>. Pressing a button closes the
/// box with that button's result.
/// </summary>
public class MetroMessageBox : MetroDialog
{
    private const int Margin = 24;
    private const int IconGap = 16;
    private const int MinimumButtonWidth = 90;

    private readonly InProductContentId? inProductContentId;
    private readonly Image customIcon;
    private readonly PictureBox iconBox = new PictureBox { SizeMode = PictureBoxSizeMode.AutoSize };
    private readonly Label messageLabel = new Label { AutoSize = false, UseMnemonic = false };
    private readonly CheckBox checkBox = new CheckBox { AutoSize = true, Visible = false };
    private readonly List<MetroButton> resultButtons = new List<MetroButton>();

    public MetroMessageBox(InProductContentId? inProductContentId, Image customIcon)
    {
        this.inProductContentId = inProductContentId;
        this.customIcon = customIcon;
        ShowHelpLink = inProductContentId.HasValue;
        okButton.Visible = false;
        cancelButton.Visible = false;
        messageLabel.ForeColor = ForeColor;
        Controls.Add(iconBox);
        Controls.Add(messageLabel);
        Controls.Add(checkBox);
    }

    /// <summary>The calling member and file, for the logs.</summary>
    public string Source { get; set; }

    public string MessageText
    {
        get => messageLabel.Text;
        set => messageLabel.Text = value;
    }

    public MessageBoxButtons Buttons { get; set; } = MessageBoxButtons.OK;

    public MessageBoxIcon MessageBoxIcon { get; set; } = MessageBoxIcon.None;

    public MessageBoxDefaultButton DefaultButton { get; set; } = MessageBoxDefaultButton.Button1;

    /// <summary>The buttons' own texts, in button order; a null entry keeps that button's default.</summary>
    public string[] ButtonText { get; set; }

    public bool MessageHasLinks { get; set; }

    public bool ShowCheckBox
    {
        get => checkBox.Visible;
        set => checkBox.Visible = value;
    }

    public bool Checked
    {
        get => checkBox.Checked;
        set => checkBox.Checked = value;
    }

    public string CheckBoxText
    {
        get => checkBox.Text;
        set => checkBox.Text = value;
    }

    /// <summary>The buttons the box shows, in order.</summary>
    public IReadOnlyList<MetroButton> ResultButtons => resultButtons;

    protected override InProductContentId? InProductContentId => inProductContentId;

    /// <summary>The results of the buttons of <paramref name="buttons"/>, in order.</summary>
    public static DialogResult[] GetResults(MessageBoxButtons buttons) => buttons switch
    {
        MessageBoxButtons.OKCancel => new[] { DialogResult.OK, DialogResult.Cancel },
        MessageBoxButtons.AbortRetryIgnore => new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore },
        MessageBoxButtons.YesNoCancel => new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel },
        MessageBoxButtons.YesNo => new[] { DialogResult.Yes, DialogResult.No },
        MessageBoxButtons.RetryCancel => new[] { DialogResult.Retry, DialogResult.Cancel },
        _ => new[] { DialogResult.OK },
    };

    /// <summary>The message box an automation client answers: the last one open and shown.</summary>
    public static bool TryGetForegroundMetroMessageBox(out MetroMessageBox box)
    {
        box = Application.OpenForms.OfType<MetroMessageBox>().LastOrDefault(b => b.Visible);
        return box != null;
    }

    public static bool TryGetForegroundAutomationInfo(out MetroMessageBoxAutomationInfo info)
    {
        info = null;
        if (!TryGetForegroundMetroMessageBox(out MetroMessageBox box))
            return false;

        info = new MetroMessageBoxAutomationInfo
        {
            Title = box.Text,
            Message = box.MessageText,
            MessageBoxButtonsKind = box.Buttons.ToString(),
            MessageBoxIconKind = box.MessageBoxIcon.ToString(),
            Buttons = box.resultButtons.Select(b => new MetroMessageBoxAutomationButton { DialogResultName = b.DialogResult.ToString(), Text = b.Text }).ToList(),
            CheckBoxVisible = box.ShowCheckBox,
            CheckBoxText = box.CheckBoxText,
            CheckBoxChecked = box.Checked,
        };
        return true;
    }

    /// <summary>Closes the open message box as its button with <paramref name="result"/> would.</summary>
    public static bool PerformDialogResultOnOpenMessageBox(DialogResult result) =>
        TryGetForegroundMetroMessageBox(out MetroMessageBox box) && box.PerformDialogResult(result);

    /// <summary>Clicks the button with <paramref name="result"/>; false when the box has no such button.</summary>
    public bool PerformDialogResult(DialogResult result)
    {
        MetroButton button = resultButtons.FirstOrDefault(b => b.DialogResult == result);
        if (button == null)
            return false;

        button.PerformClick();
        return true;
    }

    protected override void OnLoad(EventArgs e)
    {
        CreateButtons();
        iconBox.Image = customIcon ?? GetIcon(MessageBoxIcon);
        iconBox.Visible = iconBox.Image != null;
        base.OnLoad(e);
        LayoutMessage();
    }

    protected override void OnShown(EventArgs e)
    {
        base.OnShown(e);
        int index = DefaultButton switch
        {
            MessageBoxDefaultButton.Button2 => 1,
            MessageBoxDefaultButton.Button3 => 2,
            _ => 0,
        };
        if (index < resultButtons.Count)
            resultButtons[index].Focus();
    }

    protected override void PositionControls()
    {
        base.PositionControls();
        int right = bottomPanel.Right - 18;
        for (int i = resultButtons.Count - 1; i >= 0; i--)
        {
            MetroButton button = resultButtons[i];
            button.Left = right - button.Width;
            right = button.Left - 13;
        }
    }

    private void CreateButtons()
    {
        if (resultButtons.Count > 0)
            return;

        DialogResult[] results = GetResults(Buttons);
        for (int i = 0; i < results.Length; i++)
        {
            string text = ButtonText != null && i < ButtonText.Length && ButtonText[i] != null
                ? ButtonText[i]
                : results[i].ToString();
            var button = new MetroButton
            {
                Text = text,
                DialogResult = results[i],
                Name = results[i] + "Button",
                Height = ButtonHeight,
                TabIndex = i,
            };
            using (Graphics g = button.CreateGraphics())
                button.Width = Math.Max(MinimumButtonWidth, TextRenderer.MeasureText(g, text, button.Font).Width + 30);
            resultButtons.Add(button);
            bottomPanel.Controls.Add(button);
        }

        AcceptButton = resultButtons[0];
        // Escape closes the box with Cancel where there is such a button, else with the only one.
        CancelButton = resultButtons.FirstOrDefault(b => b.DialogResult == DialogResult.Cancel)
            ?? (resultButtons.Count == 1 ? resultButtons[0] : null);
        PositionControls();
    }

    /// <summary>Sizes the message to its text and the box around it.</summary>
    private void LayoutMessage()
    {
        int left = Margin;
        if (iconBox.Visible)
        {
            iconBox.Location = new Point(Margin, Margin);
            left = iconBox.Right + IconGap;
        }

        int maxWidth = Math.Max(200, (MaximumSize.Width > 0 ? MaximumSize.Width : 600) - left - Margin);
        Size textSize = TextRenderer.MeasureText(MessageText ?? string.Empty, messageLabel.Font, new Size(maxWidth, int.MaxValue), TextFormatFlags.WordBreak);
        messageLabel.Bounds = new Rectangle(left, Margin, textSize.Width + 4, textSize.Height + 4);

        int bottom = Math.Max(messageLabel.Bottom, iconBox.Visible ? iconBox.Bottom : 0);
        if (checkBox.Visible)
        {
            checkBox.Location = new Point(left, bottom + 12);
            bottom = checkBox.Bottom;
        }

        int buttonsWidth = resultButtons.Sum(b => b.Width + 13) + 36;
        int width = Math.Max(Math.Max(messageLabel.Right, checkBox.Visible ? checkBox.Right : 0) + Margin, buttonsWidth);
        ClientSize = new Size(Math.Max(width, 300), bottom + Margin + BottomPanelHeight);
        PositionControls();
    }

    private static Image GetIcon(MessageBoxIcon icon)
    {
        Icon systemIcon = icon switch
        {
            MessageBoxIcon.Error => SystemIcons.Error,
            MessageBoxIcon.Warning => SystemIcons.Warning,
            MessageBoxIcon.Information => SystemIcons.Information,
            MessageBoxIcon.Question => SystemIcons.Question,
            _ => null,
        };
        return systemIcon?.ToBitmap();
    }
}
