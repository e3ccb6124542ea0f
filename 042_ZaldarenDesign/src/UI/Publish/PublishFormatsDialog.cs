/*
 * A WinForms dialog that edits publish settings through IPublishFormatsView: a trackbar picks the
 * format and two checkboxes toggle the mobile player and downloading. Control changes are relayed
 * outward as events carrying the new value. SetState pushes values back into the controls, and
 * closing raises DialogClosed with whether OK was chosen. The trackbar handler keeps the
 * description label and the format event in step with the selected position.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.Publishing;
using EventArgs = System.EventArgs;

namespace Zaldaren.Design.UI.Publish;

using Resources = Zaldaren.Design.Properties.Resources;

public class PublishFormatsDialog : MetroDialog, IPublishFormatsView
{
    public event EventHandler<Zaldaren.ThreeSixty.Model.EventArgs<bool>>? AllowDownloadingChanged;
    public event EventHandler<Zaldaren.ThreeSixty.Model.EventArgs<bool>>? DialogClosed;
    public event EventHandler<Zaldaren.ThreeSixty.Model.EventArgs<PublishFormat>>? PublishFormatChanged;
    public event EventHandler<Zaldaren.ThreeSixty.Model.EventArgs<bool>>? UseMobilePlayerChanged;

    /// <summary>
    /// Write-only, so the presenter can switch the checkbox on or off but never read its enabled
    /// state back here.
    /// </summary>
    public bool UseMobilePlayerEnabled
    {
        set => checkBoxUseMobilePlayer.Enabled = value;
    }

    public bool AllowDownloadingEnabled
    {
        set => checkBoxAllowDownload.Enabled = value;
    }

    /// <summary>
    /// The trackbar position is used directly as an index into this list, so with one entry only
    /// position 0 maps to a format; higher trackbar values are clamped to the last entry.
    /// </summary>
    private static readonly List<PublishFormat> FormatIndicies = [PublishFormat.HTML5];

    public PublishFormatsDialog()
    {
        InitializeComponent();
        checkBoxAllowDownload.CheckedChanged += delegate { AllowDownloadingChanged?.Invoke(this, EventArgs.Create<bool>(checkBoxAllowDownload.Checked)); };
        checkBoxUseMobilePlayer.CheckedChanged += delegate { UseMobilePlayerChanged?.Invoke(this, EventArgs.Create<bool>(checkBoxUseMobilePlayer.Checked)); };
        // UpdateDescription runs before the event is raised, so the label already matches the
        // format when listeners see it.
        metroTickedTrackBar.ValueChanged += delegate
        {
            var format = FormatIndicies[Math.Min(metroTickedTrackBar.Value, FormatIndicies.Count - 1)];
            UpdateDescription(format);
            OnPublishFormatChanged(format);
        };
    }

    /// <inheritdoc />
    DialogResult IPublishFormatsView.ShowDialog(IWin32Window parent) => base.ShowDialog(parent);

    public void SetState(PublishFormat publishFormat, bool useMobilePlayer, bool allowDownloading)
    {
        // For HTML5 the index is 0, the first trackbar position. The description is set explicitly
        // here rather than left to the trackbar's change handler.
        metroTickedTrackBar.Value = FormatIndicies.IndexOf(publishFormat);
        UpdateDescription(publishFormat);
        checkBoxAllowDownload.Checked = allowDownloading;
        checkBoxUseMobilePlayer.Checked = useMobilePlayer;
    }

    protected override void OnFormClosed(FormClosedEventArgs e)
    {
        base.OnFormClosed(e);
        // Raised after the base close handling. The bool is true only when DialogResult is OK, so
        // Cancel or any other close reports false.
        DialogClosed?.Invoke(this, EventArgs.Create<bool>(DialogResult == DialogResult.OK));
    }

    /// <summary>
    /// Only HTML5 has a description; any other format throws, which also stops the ValueChanged
    /// handler from raising the format event.
    /// </summary>
    private void UpdateDescription(PublishFormat publishFormat)
    {
        if (publishFormat != PublishFormat.HTML5)
        {
            throw new ArgumentOutOfRangeException(nameof(publishFormat), publishFormat, null);
        }
        labelPublishFormatDescription.Text = Resources.PublishToHTML5;
    }

    private void OnPublishFormatChanged(PublishFormat publishFormat)
    {
        PublishFormatChanged?.Invoke(this, EventArgs.Create(publishFormat));
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null) components.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// Texts, sizes and positions come from the resource file through ApplyResources. bottomPanel,
    /// the OK and Cancel buttons and the learn-more label are not created here and only receive
    /// their resources. The trackbar gets a Maximum of 3, giving four positions.
    /// </summary>
    private void InitializeComponent()
    {
        var resources = new ComponentResourceManager(typeof(PublishFormatsDialog));
        checkBoxUseMobilePlayer = new MetroCheckBox();
        checkBoxAllowDownload = new MetroCheckBox();
        labelHTML5 = new MetroLabel();
        labelHTML5toFlash = new MetroLabel();
        labelFlashtoHTML5 = new MetroLabel();
        labelFlash = new MetroLabel();
        labelHeader = new MetroLabel();
        labelPublishAs = new MetroLabel();
        labelPublishFormatDescription = new PublishFormatDescriptionLabel();
        metroTickedTrackBar = new MetroTickedTrackBar();
        bottomPanel.SuspendLayout();
        ((ISupportInitialize)metroTickedTrackBar).BeginInit();
        SuspendLayout();
        // /
        // / bottomPanel
        // /
        resources.ApplyResources(bottomPanel, "bottomPanel");
        // / 
        // / cancelButton
        // / 
        resources.ApplyResources(cancelButton, "cancelButton");
        // / 
        // / okButton
        // / 
        resources.ApplyResources(okButton, "okButton");
        // / 
        // / learnMoreLabel
        // / 
        resources.ApplyResources(learnMoreLabel, "learnMoreLabel");
        // /
        // / checkBoxUseMobilePlayer
        // /
        resources.ApplyResources(checkBoxUseMobilePlayer, "checkBoxUseMobilePlayer");
        checkBoxUseMobilePlayer.AutoEllipsis = true;
        checkBoxUseMobilePlayer.Name = "checkBoxUseMobilePlayer";
        checkBoxUseMobilePlayer.WordWrap = false;
        // /
        // / checkBoxAllowDownload
        // /
        resources.ApplyResources(checkBoxAllowDownload, "checkBoxAllowDownload");
        checkBoxAllowDownload.AutoEllipsis = true;
        checkBoxAllowDownload.Name = "checkBoxAllowDownload";
        checkBoxAllowDownload.WordWrap = false;
        // /
        // / labelHTML5
        // /
        resources.ApplyResources(labelHTML5, "labelHTML5");
        labelHTML5.AutoEllipsis = true;
        labelHTML5.Name = "labelHTML5";
        // /
        // / labelHTML5toFlash
        // /
        resources.ApplyResources(labelHTML5toFlash, "labelHTML5toFlash");
        labelHTML5toFlash.AutoEllipsis = true;
        labelHTML5toFlash.Name = "labelHTML5toFlash";
        // /
        // / labelFlashtoHTML5
        // /
        resources.ApplyResources(labelFlashtoHTML5, "labelFlashtoHTML5");
        labelFlashtoHTML5.AutoEllipsis = true;
        labelFlashtoHTML5.Name = "labelFlashtoHTML5";
        // /
        // / labelFlash
        // /
        resources.ApplyResources(labelFlash, "labelFlash");
        labelFlash.AutoEllipsis = true;
        labelFlash.Name = "labelFlash";
        // /
        // / labelHeader
        // /
        resources.ApplyResources(labelHeader, "labelHeader");
        labelHeader.LabelType = MetroLabelType.Normal;
        labelHeader.Name = "labelHeader";
        // /
        // / labelPublishAs
        // /
        resources.ApplyResources(labelPublishAs, "labelPublishAs");
        labelPublishAs.LabelType = MetroLabelType.Normal;
        labelPublishAs.Name = "labelPublishAs";
        // /
        // / labelPublishFormatDescription
        // /
        resources.ApplyResources(labelPublishFormatDescription, "labelPublishFormatDescription");
        labelPublishFormatDescription.AutoEllipsis = true;
        labelPublishFormatDescription.Name = "labelPublishFormatDescription";
        // /
        // / metroTickedTrackBar
        // /
        resources.ApplyResources(metroTickedTrackBar, "metroTickedTrackBar");
        metroTickedTrackBar.LargeChange = 1;
        metroTickedTrackBar.Maximum = 3;
        metroTickedTrackBar.Name = "metroTickedTrackBar";
        // /
        // / PublishFormatsDialog
        // /
        resources.ApplyResources(this, "$this");
        Controls.Add(labelPublishAs);
        Controls.Add(labelHeader);
        Controls.Add(labelPublishFormatDescription);
        Controls.Add(labelFlash);
        Controls.Add(labelFlashtoHTML5);
        Controls.Add(labelHTML5toFlash);
        Controls.Add(labelHTML5);
        Controls.Add(metroTickedTrackBar);
        Controls.Add(checkBoxAllowDownload);
        Controls.Add(checkBoxUseMobilePlayer);
        Name = "PublishFormatsDialog";
        ShowHelpLink = true;
        Controls.SetChildIndex(checkBoxUseMobilePlayer, 0);
        Controls.SetChildIndex(checkBoxAllowDownload, 0);
        Controls.SetChildIndex(metroTickedTrackBar, 0);
        Controls.SetChildIndex(labelHTML5, 0);
        Controls.SetChildIndex(labelHTML5toFlash, 0);
        Controls.SetChildIndex(bottomPanel, 0);
        Controls.SetChildIndex(labelFlashtoHTML5, 0);
        Controls.SetChildIndex(labelFlash, 0);
        Controls.SetChildIndex(labelPublishFormatDescription, 0);
        Controls.SetChildIndex(labelHeader, 0);
        Controls.SetChildIndex(labelPublishAs, 0);
        bottomPanel.ResumeLayout(false);
        ((ISupportInitialize)metroTickedTrackBar).EndInit();
        ResumeLayout(false);
    }

    private MetroCheckBox checkBoxAllowDownload;
    private MetroCheckBox checkBoxUseMobilePlayer;
    private IContainer components;
    private MetroLabel labelFlash;
    private MetroLabel labelFlashtoHTML5;
    private MetroLabel labelHeader;
    private MetroLabel labelHTML5;
    private MetroLabel labelHTML5toFlash;
    private MetroLabel labelPublishAs;
    private PublishFormatDescriptionLabel labelPublishFormatDescription;
    private MetroTickedTrackBar metroTickedTrackBar;
}
