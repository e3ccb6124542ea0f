/*
 * Provides a publish panel for video output where the user picks output dimensions, video and
 * audio quality, audio normalization and next-button navigation, and copies those choices into the
 * shared publish target settings. The target-taking constructor positions the controls, shifting
 * them differently for multi-language projects. It then fills the dimensions list with heights
 * scaled to the project's aspect ratio and hides the description field. UpdateParts writes the
 * control values into Target.PublishTargets and the UI audio settings XML, and GetState saves the
 * same values and then calls UpdateParts. SetState restores the controls from a VideoTarget
 * element before passing the state to the base class.
 */
namespace ElbeLia.Publish;

using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.Versioning;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.MP4;
using static Zaldaren.Configuration.Instances;
using Zaldaren.Design.UI.Publish;
using Zaldaren.ContentLibrary.View;
using Zaldaren.Doubles.Xml;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.Publishing;
using Zaldaren.Xml;
using Design;
using Zaldaren.Resources;
using Zaldaren.Audio.Design;

public class exVideoTarget : exWebTarget
{
    System.ComponentModel.IContainer components;

    /// <summary>
    /// Fixed output heights for the first three dimension entries; each width is derived from the
    /// project's aspect ratio by GetScaledWidth.
    /// </summary>
    const int TenEightyHeight = 1080;
    const int SevenTwentyHeight = 720;
    const int FiveFortyHeight = 540;
    const int DefaultDimensionsComboBoxSelectedIndex = 0;
    /// <summary>
    /// Quality defaults of 2 show as High in GetQualityLabelValue and match the track bars' initial
    /// value set in InitializeComponent.
    /// </summary>
    const int DefaultVideoQuality = 2;
    const int DefaultAudioQuality = 2;

    protected PanelEx panelOutputOptions;

    protected MetroRadioButton honorNextButtonNavigationRadioButton;
    protected MetroRadioButton ignoreNextButtonNavigationRadioButton;
    protected MetroLabel navigationLabel;
    
    protected MetroLabel dimensionsLabel;
    protected MetroLabel sizeAndQualityLabel;
    protected MetroLabel videoQualityLabel;
    protected MetroLabel audioQualityLabel;
    protected MetroLabel videoQualityValueLabel;
    protected MetroLabel audioQualityValueLabel;
    protected MetroTickedTrackBar videoQualityTrackBar;
    protected MetroTickedTrackBar audioQualityTrackBar;
    protected MetroComboBox dimensionsComboBox;
    protected MetroCheckBox volumeLevelCheckBox;
    protected MetroCheckBox debugHtml5Checkbox;
    protected MetroLabel propertiesAreaLabel;

    /// <summary>
    /// Adds no entries to dimensionsComboBox; only the target-taking constructor fills it.
    /// </summary>
    public exVideoTarget()
    {
        this.InitializeComponent();

        labelMobile.Visible = false;
        labelProperties.Visible = false;
        panelProperties.Hide();
    }

    public exVideoTarget(IPublishTarget target) : base(target)
    {
        InitializeComponent();

        labelLocation.Text = ElbeLia.Properties.Resources.PublishVideoTargetTitle;
        labelProperties.Visible = false;

        // A null current project counts as single-language, so the else branch runs.
        if (Zaldaren.Design.ProjectProvider.Current?.IsMultiLanguageProject ?? false)
        {
            // shift down the size/quality section for multi-language projects
            sizeAndQualityLabel.Top += 14;
            dimensionsComboBox.Top += 14;
            dimensionsLabel.Top += 14;
            videoQualityLabel.Top += 14;
            videoQualityValueLabel.Top += 14;
            videoQualityTrackBar.Top += 14;
            audioQualityLabel.Top += 14;
            audioQualityValueLabel.Top += 14;
            audioQualityTrackBar.Top += 14;
            volumeLevelCheckBox.Top += 14;
            debugHtml5Checkbox.Top += 14;
            // The properties label and panel move 22 instead of 14, which widens the gap below the
            // shifted section.
            propertiesAreaLabel.Top += 22;
            panelProperties.Top += 22;
        }
        else
        {
            panelOutputOptions.Top += -10;
            propertiesAreaLabel.Top += 8;
        }

        // Track bars sit 13 pixels left of the combo box, and each value label starts at the right
        // edge of the video track bar.
        videoQualityTrackBar.Left = dimensionsComboBox.Left - 13;
        videoQualityValueLabel.Left = videoQualityTrackBar.Right;
        audioQualityTrackBar.Left = videoQualityTrackBar.Left;
        audioQualityValueLabel.Left = videoQualityValueLabel.Left;
        volumeLevelCheckBox.Left = dimensionsComboBox.Left;
        debugHtml5Checkbox.Left = volumeLevelCheckBox.Left;

        honorNextButtonNavigationRadioButton.Left = dimensionsComboBox.Left;
        ignoreNextButtonNavigationRadioButton.Left = dimensionsComboBox.Left;

        // InitializeComponent put panelOutputOptions at the front of the z-order, so these
        // controls are raised to avoid being drawn beneath it.
        panelProperties.BringToFront();
        navigationLabel.BringToFront();
        honorNextButtonNavigationRadioButton.BringToFront();
        ignoreNextButtonNavigationRadioButton.BringToFront();

        // Entry order must match the cases in GetVideoSize. For example, a 1024x768 project lists
        // 1440x1080, 960x720, 720x540 and 1024x768.
        Size sProjectSize = Target.ProjectMetadata.Size;
        this.dimensionsComboBox.AddItem($"{Zaldaren.Resources.Properties.Resources.TenEightyHD} ({GetScaledWidth(sProjectSize, TenEightyHeight)}x{TenEightyHeight})");
        this.dimensionsComboBox.AddItem($"{Zaldaren.Resources.Properties.Resources.SevenTwentyHD} ({GetScaledWidth(sProjectSize, SevenTwentyHeight)}x{SevenTwentyHeight})");
        this.dimensionsComboBox.AddItem($"{Zaldaren.Resources.Properties.Resources.FiveFortySD} ({GetScaledWidth(sProjectSize, FiveFortyHeight)}x{FiveFortyHeight})");
        this.dimensionsComboBox.AddItem($"{Zaldaren.Resources.Properties.Resources.SlideSize} ({sProjectSize.Width}x{sProjectSize.Height})");
        this.dimensionsComboBox.SelectedIndex = DefaultDimensionsComboBoxSelectedIndex;

        // Runs after the layout shifts above, so it moves the folder controls from their adjusted
        // positions.
        this.HideDescriptionField();

        debugHtml5Checkbox.Visible = BuildConfiguration.IsDebug;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
            this.components.Dispose();
        base.Dispose(disposing);
    }
    
    protected override PublishPropertiesBase CreatePropertiesInstance(IPublishTarget target)
    {
        return new exVideoPublishProperties(target, false);
    }

    /// <summary>
    /// Names the compression element whose normalizeAudio option UpdateParts sets in the audio
    /// settings XML.
    /// </summary>
    static string PublishCompressionString => GlobalAudioCompressionPrefix + "publishcompression";

    public override bool SupportsCombiningLanguagesIntoSinglePackage => false;

    public override void UpdateParts()
    {
        base.UpdateParts();

        // Forces the HTML5 format (the video is captured from it) and turns off the iOS and offline
        // outputs no matter what the base class set.
        base.Target.PublishTargets.Format = PublishFormat.HTML5;
        base.Target.PublishTargets.iOS = false;
        base.Target.PublishTargets.Offline = false;
       

        // With a window handle, BeginInvoke queues the size and quality update on the control's UI
        // thread. Without a handle it cannot post, so the same two assignments run immediately.
        if (IsHandleCreated)
            BeginInvoke(
                (Action)delegate
                {
                    Target.PublishTargets.ProjectSize = GetVideoSize(Target.ProjectMetadata.Size);
                    Target.PublishTargets.MediaQuality = new MediaQuality(audioQualityTrackBar.Value, videoQualityTrackBar.Value);
                });
        else
        {
            Target.PublishTargets.ProjectSize = GetVideoSize(Target.ProjectMetadata.Size);
            Target.PublishTargets.MediaQuality = new MediaQuality(audioQualityTrackBar.Value, videoQualityTrackBar.Value);
        }


        // When Target.UI is null, the XML starts empty and the edited result is discarded.
        string xml = Target.UI != null ? Target.UI.AudioSettingsXml : string.Empty;
        EnhancedPublishCompressionControl.SetAttribValue(ref xml, PublishCompressionString, "option", "normalizeAudio", volumeLevelCheckBox.Checked ? "1" : "0");
        if (Target.UI != null)
            Target.UI.AudioSettingsXml = xml;

        Target.PublishTargets.HonorNextButtonNavigation = honorNextButtonNavigationRadioButton.Checked;

        // DebugHTML5Only is written only in debug builds, the same condition that makes its check
        // box visible.
        if (BuildConfiguration.IsDebug) Target.PublishTargets.DebugHTML5Only = debugHtml5Checkbox.Checked;
    }

    public override void GetState(IXmlTextWriter writer)
    {
        base.GetState(writer);

        PublishSettingsWriter.WriteVideoData(
            writer,
            dimensionsComboBox.SelectedIndex,
            videoQualityTrackBar.Value,
            audioQualityTrackBar.Value,
            volumeLevelCheckBox.Checked,
            honorNextButtonNavigationRadioButton.Checked);

        // Refreshes PublishTargets so they match the values just saved.
        this.UpdateParts();
    }
    
    public override void SetState(string state)
    {
        if (state == null)
            throw new ArgumentNullException(nameof(state));

        // An empty state skips parsing, but it still reaches base.SetState.
        if (state.Length > 0)
        {
            System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
            xmlDocument.LoadXml(state);

            var node = xmlDocument.DocumentElement.SelectSingleNode("VideoTarget");
            // Without a VideoTarget element the controls keep their current values. Each attribute
            // that is missing falls back to its own default.
            if (node != null)
            {
                this.dimensionsComboBox.SelectedIndex = XmlHelper.ParseAttribute(node, "dimensions",
                    DefaultDimensionsComboBoxSelectedIndex);

                this.videoQualityTrackBar.Value = XmlHelper.ParseAttribute(node, "videoQuality", DefaultVideoQuality);

                this.audioQualityTrackBar.Value = XmlHelper.ParseAttribute(node, "audioQuality", DefaultAudioQuality);

                this.volumeLevelCheckBox.Checked = XmlHelper.ParseAttribute(node, "isNormalized", false);

                this.honorNextButtonNavigationRadioButton.Checked = XmlHelper.ParseAttribute(node, "isNextButtonHonored", false);
            }
        }

        base.SetState(state);
    }
    
    static int GetScaledWidth(Size projectSize, int scaledHeight)
    {
        // Rounds to the nearest pixel. For example, 1366x768 at height 720 gives 1366 / 768 * 720
        // = 1280.625, which becomes 1281.
        double videoAspectRatio = (double)projectSize.Width / projectSize.Height;
        return (int)Math.Round(scaledHeight * videoAspectRatio);
    }

    /// <summary>
    /// Returns null for the last entry so the project's own size is used. An index outside 0 to 3
    /// throws ArgumentException.
    /// </summary>
    internal Size? GetVideoSize(Size projectSize)
    {
        switch (this.dimensionsComboBox.SelectedIndex)
        {
            case 0:
                return new Size(GetScaledWidth(projectSize, TenEightyHeight), TenEightyHeight);
            case 1:
                return new Size(GetScaledWidth(projectSize, SevenTwentyHeight), SevenTwentyHeight);
            case 2:
                return new Size(GetScaledWidth(projectSize, FiveFortyHeight), FiveFortyHeight);
            case 3:
                return null; // Use project size (default)
            default:
                throw new ArgumentException();
        }
    }

    /// <summary>
    /// Covers the 0 to 3 range that InitializeComponent gives both track bars; any other value
    /// throws.
    /// </summary>
    static string GetQualityLabelValue(int trackBarValue)
    {
        switch (trackBarValue)
        {
            case 0:
                return Zaldaren.Resources.Properties.Resources.Low;
            case 1:
                return Zaldaren.Resources.Properties.Resources.Medium;
            case 2:
                return Zaldaren.Resources.Properties.Resources.High;
            case 3:
                return Zaldaren.Resources.Properties.Resources.VeryHigh;
            default:
                throw new Exception();
        }
    }

    #region Component Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    void InitializeComponent()
    {

        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(exVideoTarget));
        this.honorNextButtonNavigationRadioButton = new Zaldaren.Windows.Forms.Metro.MetroRadioButton();
        this.ignoreNextButtonNavigationRadioButton = new Zaldaren.Windows.Forms.Metro.MetroRadioButton();
        this.navigationLabel = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.dimensionsLabel = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.videoQualityLabel = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.audioQualityLabel = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.videoQualityValueLabel = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.audioQualityValueLabel = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.videoQualityTrackBar = new Zaldaren.Design.UI.Publish.MetroTickedTrackBar();
        this.videoQualityTrackBar.ValueChanged += (object sender, EventArgs arg) => { this.videoQualityValueLabel.Text = GetQualityLabelValue(this.videoQualityTrackBar.Value); };
        this.audioQualityTrackBar = new Zaldaren.Design.UI.Publish.MetroTickedTrackBar();
        this.audioQualityTrackBar.ValueChanged += (object sender, EventArgs arg) => { this.audioQualityValueLabel.Text = GetQualityLabelValue(this.audioQualityTrackBar.Value); };
        this.volumeLevelCheckBox = new Zaldaren.Windows.Forms.Metro.MetroCheckBox();
        this.debugHtml5Checkbox = new Zaldaren.Windows.Forms.Metro.MetroCheckBox();
        this.sizeAndQualityLabel = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.dimensionsComboBox = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
        this.propertiesAreaLabel = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.panelOutputOptions = new Zaldaren.Windows.Forms.PanelEx();
        this.panelOutputOptions.SuspendLayout();
        this.SuspendLayout();
        // 
        // honorNextButtonNavigationRadioButton
        // 
        resources.ApplyResources(this.honorNextButtonNavigationRadioButton, "honorNextButtonNavigationRadioButton");
        this.honorNextButtonNavigationRadioButton.Name = "honorNextButtonNavigationRadioButton";
        this.honorNextButtonNavigationRadioButton.UseVisualStyleBackColor = true;
        // 
        // ignoreNextButtonNavigationRadioButton
        // 
        resources.ApplyResources(this.ignoreNextButtonNavigationRadioButton, "ignoreNextButtonNavigationRadioButton");
        this.ignoreNextButtonNavigationRadioButton.Checked = true;
        this.ignoreNextButtonNavigationRadioButton.Name = "ignoreNextButtonNavigationRadioButton";
        this.ignoreNextButtonNavigationRadioButton.TabStop = true;
        this.ignoreNextButtonNavigationRadioButton.UseVisualStyleBackColor = true;
        // 
        // navigationLabel
        // 
        resources.ApplyResources(this.navigationLabel, "navigationLabel");
        this.navigationLabel.Name = "navigationLabel";
        // 
        // sizeAndQualityLabel
        // 
        resources.ApplyResources(this.sizeAndQualityLabel, "sizeAndQualityLabel");
        this.sizeAndQualityLabel.LabelType = Zaldaren.Windows.Forms.Metro.MetroLabelType.Header;
        this.sizeAndQualityLabel.Name = "sizeAndQualityLabel";
        // 
        // dimensionsLabel
        // 
        resources.ApplyResources(this.dimensionsLabel, "dimensionsLabel");
        this.dimensionsLabel.Name = "dimensionsLabel";
        // 
        // videoQualityLabel
        // 
        resources.ApplyResources(this.videoQualityLabel, "videoQualityLabel");
        this.videoQualityLabel.Name = "videoQualityLabel";
        // 
        // audioQualityLabel
        // 
        resources.ApplyResources(this.audioQualityLabel, "audioQualityLabel");
        this.audioQualityLabel.Name = "audioQualityLabel";
        // 
        // videoQualityValueLabel
        // 
        resources.ApplyResources(this.videoQualityValueLabel, "videoQualityValueLabel");
        this.videoQualityValueLabel.Text = GetQualityLabelValue(0);
        // 
        // audioQualityValueLabel
        // 
        resources.ApplyResources(this.audioQualityValueLabel, "audioQualityValueLabel");
        this.audioQualityValueLabel.Text = GetQualityLabelValue(0);
        // 
        // videoQualityTrackBar
        // 
        resources.ApplyResources(this.videoQualityTrackBar, "videoQualityTrackBar");
        this.videoQualityTrackBar.Minimum = 0;
        this.videoQualityTrackBar.Maximum = 3;
        this.videoQualityTrackBar.Name = "videoQualityTrackBar";
        this.videoQualityTrackBar.TickFrequency = 1;
        this.videoQualityTrackBar.Value = 2;
        // 
        // audioQualityTrackBar
        // 
        resources.ApplyResources(this.audioQualityTrackBar, "audioQualityTrackBar");
        this.audioQualityTrackBar.Minimum = 0;
        this.audioQualityTrackBar.Maximum = 3;
        this.audioQualityTrackBar.Name = "audioQualityTrackBar";
        this.audioQualityTrackBar.TickFrequency = 1;
        this.audioQualityTrackBar.Value = 2;
        // 
        // dimensionsComboBox
        // 
        this.dimensionsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        resources.ApplyResources(this.dimensionsComboBox, "dimensionsComboBox");
        this.dimensionsComboBox.Name = "dimensionsComboBox";
        // 
        // volumeLevelCheckBox
        // 
        resources.ApplyResources(this.volumeLevelCheckBox, "volumeLevelCheckBox");
        this.volumeLevelCheckBox.Name = "volumeLevelCheckBox";
        // 
        // debugHtml5Checkbox
        // 
        resources.ApplyResources(this.debugHtml5Checkbox, "debugHtml5Checkbox");
        this.debugHtml5Checkbox.Name = "debugHtml5Checkbox";
        // 
        // propertiesAreaLabel
        // 
        resources.ApplyResources(this.propertiesAreaLabel, "propertiesAreaLabel");
        this.propertiesAreaLabel.LabelType = Zaldaren.Windows.Forms.Metro.MetroLabelType.Header;
        this.propertiesAreaLabel.Name = "propertiesAreaLabel";
        // 
        // progressBar
        // 
        resources.ApplyResources(this.progressBar, "progressBar");
        //
        // labelProgress
        //
        resources.ApplyResources(this.labelProgress, "labelProgress");
        //
        // panelProperties
        // 
        resources.ApplyResources(this.panelProperties, "panelProperties");
        this.panelProperties.Controls.Add(this.honorNextButtonNavigationRadioButton);
        this.panelProperties.Controls.Add(this.ignoreNextButtonNavigationRadioButton);
        this.panelProperties.Controls.Add(this.navigationLabel);
        this.panelProperties.Name = "panelProperties";
        this.panelProperties.TabIndex = 23;
        // 
        // panelOutputOptions
        //
        this.panelOutputOptions.Controls.Add(this.dimensionsLabel);
        this.panelOutputOptions.Controls.Add(this.sizeAndQualityLabel);
        this.panelOutputOptions.Controls.Add(this.dimensionsComboBox);
        this.panelOutputOptions.Controls.Add(this.videoQualityLabel);
        this.panelOutputOptions.Controls.Add(this.audioQualityLabel);
        this.panelOutputOptions.Controls.Add(this.videoQualityValueLabel);
        this.panelOutputOptions.Controls.Add(this.audioQualityValueLabel);
        this.panelOutputOptions.Controls.Add(this.videoQualityTrackBar);
        this.panelOutputOptions.Controls.Add(this.audioQualityTrackBar);
        this.panelOutputOptions.Controls.Add(this.volumeLevelCheckBox);
        this.panelOutputOptions.Controls.Add(this.debugHtml5Checkbox);
        this.panelOutputOptions.Controls.Add(this.propertiesAreaLabel);
        resources.ApplyResources(this.panelOutputOptions, "panelOutputOptions");
        this.panelOutputOptions.Name = "panelOutputOptions";
        this.panelOutputOptions.Controls.SetChildIndex(this.dimensionsComboBox, 0);
        this.panelOutputOptions.Controls.SetChildIndex(this.sizeAndQualityLabel, 0);
        this.panelOutputOptions.Controls.SetChildIndex(this.videoQualityLabel, 0);
        this.panelOutputOptions.Controls.SetChildIndex(this.audioQualityLabel, 0);
        this.panelOutputOptions.Controls.SetChildIndex(this.videoQualityValueLabel, 0);
        this.panelOutputOptions.Controls.SetChildIndex(this.audioQualityValueLabel, 0);
        this.panelOutputOptions.Controls.SetChildIndex(this.videoQualityTrackBar, 0);
        this.panelOutputOptions.Controls.SetChildIndex(this.audioQualityTrackBar, 0);
        this.panelOutputOptions.Controls.SetChildIndex(this.volumeLevelCheckBox, 0);
        this.panelOutputOptions.Controls.SetChildIndex(this.debugHtml5Checkbox, 0);
        this.panelOutputOptions.Controls.SetChildIndex(this.propertiesAreaLabel, 0);
        //
        // exVideoTarget
        //
        resources.ApplyResources(this, "$this");
        this.Controls.Add(this.panelOutputOptions);
        this.Controls.SetChildIndex(this.progressBar, 0);
        this.Controls.SetChildIndex(this.buttonMetadata, 0);
        this.Controls.SetChildIndex(this.labelProperties, 0);
        this.Controls.SetChildIndex(this.labelFolder, 0);
        this.Controls.SetChildIndex(this.textBoxFolder, 0);
        this.Controls.SetChildIndex(this.buttonBrowse, 0);
        this.Controls.SetChildIndex(this.panelProperties, 0);
        this.Controls.SetChildIndex(this.labelProgress, 0);
        this.Controls.SetChildIndex(this.labelTitle, 0);
        this.Controls.SetChildIndex(this.textBoxTitle, 0);
        this.Controls.SetChildIndex(this.labelMobile, 0);
        this.Controls.SetChildIndex(this.linkLabelLearnMore, 0);
        this.Controls.SetChildIndex(this.panelOutputOptions, 0);
        this.panelOutputOptions.ResumeLayout(false);
        this.Name = "exVideoTarget";
        this.ResumeLayout(false);
        this.PerformLayout();
    }
    #endregion

    /// <summary>
    /// The gap removed is the text box height plus 10 pixels of spacing, so the folder row closes
    /// the space left by the hidden field.
    /// </summary>
    private void HideDescriptionField()
    {
        this.labelDescription.Hide();
        this.textBoxDescription.Hide();

        var heightOffset = this.textBoxDescription.Height + 10;

        // shift the following controls up by the height of the description field
        AdjustTop(this.labelFolder, -heightOffset);
        AdjustTop(this.textBoxFolder, -heightOffset);
        AdjustTop(this.buttonBrowse, -heightOffset);
    }

    /// <summary>
    /// Location is a Point value, so a new Point is assigned rather than changing Y on the returned
    /// copy.
    /// </summary>
    static void AdjustTop(Control control, int offset) => control.Location = new Point(control.Location.X, control.Location.Y + offset);
}
