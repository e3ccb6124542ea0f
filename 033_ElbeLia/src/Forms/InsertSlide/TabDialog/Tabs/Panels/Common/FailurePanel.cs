using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using ElbeLia.Import.Common.Interfaces;

namespace ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels.Common;

/// <summary>
/// Screen shown when a step of a tab's work failed: the error's title, icon and message, with
/// Retry, Continue and Cancel; the user's choice is raised through <see cref="UserResponse"/>.
/// </summary>
[ToolboxItem(false)]
public sealed class FailurePanel : BaseTab
{
    private readonly PictureBox pictureIcon;
    private readonly MetroLabel labelTitle;
    private readonly MetroLabel labelMessage;
    private readonly MetroButton buttonRetry;
    private readonly MetroButton buttonContinue;
    private readonly MetroButton buttonCancel;

    public FailurePanel()
    {
        pictureIcon = new PictureBox { Size = new Size(32, 32), Location = new Point(12, 12), SizeMode = PictureBoxSizeMode.CenterImage };
        labelTitle = new MetroLabel { AutoSize = false, Location = new Point(52, 12), Size = new Size(300, 32), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
        labelMessage = new MetroLabel { Name = "labelMessage", AutoSize = false, Location = new Point(12, 52), Size = new Size(340, 300), Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right };
        var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
        buttonCancel = new MetroButton { Name = "buttonCancel", Text = Zaldaren.Windows.Forms.Properties.Resources.MessageBoxTextCancel };
        buttonContinue = new MetroButton { Name = "buttonContinue", Text = Zaldaren.Resources.Properties.Resources.Continue };
        buttonRetry = new MetroButton { Name = "buttonRetry", Text = Zaldaren.Windows.Forms.Properties.Resources.MessageBoxTextRetry };
        buttonCancel.Click += (_, _) => OnUserResponse(FailureResponse.Cancelled);
        buttonContinue.Click += (_, _) => OnUserResponse(FailureResponse.Continue);
        buttonRetry.Click += (_, _) => OnUserResponse(FailureResponse.Retry);
        buttons.Controls.AddRange(new Control[] { buttonCancel, buttonContinue, buttonRetry });
        Controls.AddRange(new Control[] { pictureIcon, labelTitle, labelMessage, buttons });
    }

    /// <summary>Raised with the button the user pressed, or Cancelled by <see cref="NotifyCancel"/>.</summary>
    public event UserResponseHandler UserResponse;

    public bool ShowRetry
    {
        get => buttonRetry.Visible;
        set => buttonRetry.Visible = value;
    }

    public bool ShowContinue
    {
        get => buttonContinue.Visible;
        set => buttonContinue.Visible = value;
    }

    public bool ShowMoreInfo { get; set; }

    public InProductContentId? HelpUrl { get; set; }

    public void SetTitle(string title) => labelTitle.Text = title;

    public void SetErrorMessage(ImportErrorDescription errorDescription)
    {
        labelMessage.Text = errorDescription.ErrorMessage;
        HelpUrl = errorDescription.HelpUrl;
    }

    public void SetIcon(MessageBoxIcon icon)
    {
        pictureIcon.Image = icon switch
        {
            MessageBoxIcon.Error => SystemIcons.Error.ToBitmap(),
            MessageBoxIcon.Warning => SystemIcons.Warning.ToBitmap(),
            MessageBoxIcon.Question => SystemIcons.Question.ToBitmap(),
            MessageBoxIcon.Information => SystemIcons.Information.ToBitmap(),
            _ => null
        };
    }

    /// <summary>Answers a pending wait for the user's choice as if Cancel had been pressed.</summary>
    public void NotifyCancel() => OnUserResponse(FailureResponse.Cancelled);

    private void OnUserResponse(FailureResponse response) => UserResponse?.Invoke(this, response);
}
