/*
 * Lets the user edit video and audio encoding settings and save them as a named XML profile in the
 * user settings folder. The constructor fills each combo box through TypeToUiConverter and then
 * loads the last known settings from the assembly config. LoadSettings with a file path reads an
 * encoder from XML, pushes its bitrate-video and MP3-audio values into the controls through
 * PopulateUi, and proposes a profile name. On Save, CreateEncoder reads the selected display
 * strings back into enum values, the name is checked, and the file is written. A single
 * AdvancedVideoSettings dialog is shared with this one: it is filled on load, it adds options when
 * a bitrate video method is built, and it is disposed together with this dialog.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Zaldaren.IO;
using Zaldaren.Video;
using Zaldaren.Video.Design.UserControls;
using Zaldaren.Video.Encoding;
using Zaldaren.Video.Properties;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Video.Design.Dialogs;

public sealed class AdvancedEncodingDialog : BaseDialogForm
{
    #region Constructors

    public AdvancedEncodingDialog(EncodingSettingsUserControl encodingSettingsUserControl)
    {
        InitializeComponent();
        // Kept so buttonSave_Click can tell the owning control to reload the profile it just
        // saved.
        this.encodingSettingsUserControl = encodingSettingsUserControl;

        // Created once and reused for every opening, so the choices made there last as long as
        // this dialog does.
        advancedVideoSettingsDialog = new AdvancedVideoSettings();

        //initialize the ComboBox things
        TypeToUiConverter.FillComboWithEnum(comboBoxVideoEncodingMethod, typeof(VideoEncodingType),
            String.Format("{0}, {1}, {2}", Properties.Resources.None, Properties.Resources.ConstantQuality, Properties.Resources.Lossless));
        TypeToUiConverter.FillComboWithEnum(comboBoxVideoBitrate, typeof(VideoBitRate), Properties.Resources.None);

        TypeToUiConverter.FillComboWithEnum(comboBoxAudioSampleRate, typeof(AudioSamplingRate),
            String.Format("{0}, {1}", Properties.Resources.None, Properties.Resources.FivekHz));
        TypeToUiConverter.FillComboWithEnum(comboBoxAudioBitrate, typeof(MP3BitRate), Properties.Resources.None);
        TypeToUiConverter.FillComboWithEnum(comboBoxAudioChannels, typeof(AudioChannels), Properties.Resources.None);
        // Runs after every combo is filled, because selecting an item needs that item to be in the
        // list already.
        LoadSettings(null);
    }

    #endregion Constructors

    #region Methods

    public void ToggleUiEditing(bool enable)
    {
    }

    /// <summary>
    /// A null or empty path restores the last values from the assembly config; any other path is
    /// read as an XML encoder profile.
    /// </summary>
    public void LoadSettings(string settingsFile)
    {
        //If we have a null settings file lets load up the last known settings!
        if (String.IsNullOrEmpty(settingsFile))
        {
            ToggleUiEditing(true);
            //Video Settings
            comboBoxVideoEncodingMethod.SelectedItem = AssemblySettings.GetConfig()["VideoEncodingMethod"];
            comboBoxVideoBitrate.SelectedItem = AssemblySettings.GetConfig()["VideoBitRate"];
            //Audio Settings
            comboBoxAudioSampleRate.SelectedItem = AssemblySettings.GetConfig()["AudioSamplingRate"];
            comboBoxAudioBitrate.SelectedItem = AssemblySettings.GetConfig()["AudioMP3BitRate"];
            comboBoxAudioChannels.SelectedItem = AssemblySettings.GetConfig()["AudioChannels"];
        }
        else
        {
            IEncoder settings = Encoding.Encoder.LoadFromXml(settingsFile);
            // Masks the ReadOnly flag out of the file's attribute bits.
            bool isReadOnly = (File.GetAttributes(settingsFile) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
            PopulateUi(settings, isReadOnly);
            //fill in the custom profile box
            PopulateCustomProfileName(settingsFile);
        }
    }

    /// <summary>
    /// Only bitrate video methods and MP3 audio methods are copied into the controls. Any other
    /// method type, or a null method, leaves those controls as they were.
    /// </summary>
    public void PopulateUi(IEncoder currentEncoder, bool isReadOnly)
    {
        var useBitrate = currentEncoder.VideoEncodingMethod as BitRateVideoEncodingMethod;
        if (useBitrate != null)
        {
            PopulateUiFromBitRateVideoEncodingMethod(useBitrate);
        }

        var useMp3Audio = currentEncoder.AudioEncodingMethod as MP3AudioEncodingMethod;
        if (useMp3Audio != null)
        {
            PopulateUiFromMp3AudioEncodingMethod(useMp3Audio);
        }
    }

    /// <summary>
    /// Populates the ui from a bitrate encoder method.
    /// </summary>
    /// <param name="vidMethod">The vid method.</param>
    public void PopulateUiFromBitRateVideoEncodingMethod(BitRateVideoEncodingMethod vidMethod)
    {
        // Enum values are turned into their description strings so that they match the items added
        // by FillComboWithEnum.
        comboBoxVideoEncodingMethod.SelectedItem = TypeToUiConverter.GetDescription(vidMethod.BitRateType);
        comboBoxVideoBitrate.SelectedItem = TypeToUiConverter.GetDescription(vidMethod.BitRate);
        // Setting these values raises ValueChanged, which also updates and redraws
        // videoSizeIndicator. The designer limits width to 34–10000 and height to 24–10000.
        numericUpDownVideoWidth.Value = vidMethod.FrameSize.Width;
        numericUpDownVideoHeight.Value = vidMethod.FrameSize.Height;

        // Passes the same method object so the advanced dialog shows the options that this form
        // does not.
        advancedVideoSettingsDialog.PopulateUi(vidMethod);
    }

    /// <summary>
    /// A profile name that is not protected is shown as it is, so saving goes back to the same file
    /// after the overwrite prompt. A protected name gets a new numbered name instead.
    /// </summary>
    public void PopulateCustomProfileName(string settingsFile)
    {
        var fileName = Path.GetFileNameWithoutExtension(settingsFile);
        var isCreatingNew = EncodingSettings.IsProtectedName(fileName);
        if (isCreatingNew == false)
        {
            textBoxSaveProfile.Text = fileName;
        }
        else
        {
            //auto-generate a custom profile name
            var name = string.Format(Properties.Resources.XCustomProfileName, Path.GetFileNameWithoutExtension(settingsFile));
            //ensure it's a different name than the params!
            string nameToSave;
            var i = 0;
            do
            {
                // The counter is raised before its first use, so numbering starts at 1. If the
                // formatted name is N, the loop tries N1, N2, … and stops at the first one with no
                // N<i>.xml in UserSettingsPath.
                i++;
                nameToSave = name + i;
            } while (File.Exists(Path.Combine(EncodingSettings.UserSettingsPath, nameToSave + ".xml")));

            //update the ui
            textBoxSaveProfile.Text = nameToSave;
        }
    }

    public void PopulateUiFromMp3AudioEncodingMethod(MP3AudioEncodingMethod audioMethod)
    {
        comboBoxAudioSampleRate.SelectedItem = TypeToUiConverter.GetDescription(audioMethod.SamplingRate);
        comboBoxAudioBitrate.SelectedItem = TypeToUiConverter.GetDescription(audioMethod.BitRate);
        comboBoxAudioChannels.SelectedItem = TypeToUiConverter.GetDescription(audioMethod.Channels);
    }

    /// <summary>
    /// Creates the encoder.
    /// </summary>
    /// <returns></returns>
    public IEncoder CreateEncoder()
    {
        var encoder = new Encoding.Encoder();
        VideoEncodingMethod videoEncodingMethod = null;
        // Each combo must have a selection, since SelectedItem.ToString() is called on it. The
        // display string is turned back into its enum value before the switch.
        switch ((VideoEncodingType)TypeToUiConverter.GetValue(typeof(VideoEncodingType), comboBoxVideoEncodingMethod.SelectedItem.ToString()))
        {
            case VideoEncodingType.Cbr:
                videoEncodingMethod = CreateBitRateVideoEncodingMethod(VideoBitRateType.Constant);
                break;
            case VideoEncodingType.Kq:
                videoEncodingMethod = CreateConstantQualityVideoEncodingMethod();
                break;
            case VideoEncodingType.Lossless:
                videoEncodingMethod = CreateLosslessVideoEncoder();
                break;
            case VideoEncodingType.Vbr1:
                videoEncodingMethod = CreateBitRateVideoEncodingMethod(VideoBitRateType.VariableOnePass);
                break;
            case VideoEncodingType.Vbr2:
                videoEncodingMethod = CreateBitRateVideoEncodingMethod(VideoBitRateType.VariableTwoPasses);
                break;
            // None, and any value not listed here, leaves the encoder with no video method.
            case VideoEncodingType.None:
                videoEncodingMethod = null;
                break;
        }

        // Audio is always built as MP3 with average bitrate encoding off, whatever audio method
        // was loaded.
        encoder.VideoEncodingMethod = videoEncodingMethod;
        //default to MP3 audio encoding method
        encoder.AudioEncodingMethod = CreateMp3AudioEncodingMethod(false);

        return encoder;
    }

    /// <summary>
    /// The caller chooses the bitrate type: Constant for Cbr, one-pass or two-pass for the Vbr
    /// cases. The bitrate and frame size come from the controls, and the spin values are cut to int
    /// by the casts.
    /// </summary>
    public BitRateVideoEncodingMethod CreateBitRateVideoEncodingMethod(VideoBitRateType bitRateType)
    {
        var bitrate =
            (VideoBitRate)TypeToUiConverter.GetValue(typeof(VideoBitRate), comboBoxVideoBitrate.SelectedItem.ToString());

        // The advanced dialog then fills further fields on this same object before it is returned.
        var videoMethod = new BitRateVideoEncodingMethod
        {
            BitRateType = bitRateType,
            BitRate = bitrate,
            FrameSize = new Size((int)numericUpDownVideoWidth.Value, (int)numericUpDownVideoHeight.Value)
        };

        //Set other options from the dialog
        advancedVideoSettingsDialog.CreateLossyVideoEncodingMethod(videoMethod);

        return videoMethod;
    }

    /// <summary>
    /// Returns a default object; no control on this form is read.
    /// </summary>
    public ConstantQualityVideoEncodingMethod CreateConstantQualityVideoEncodingMethod()
    {
        return new ConstantQualityVideoEncodingMethod();
    }

    public LosslessVideoEncodingMethod CreateLosslessVideoEncoder()
    {
        return new LosslessVideoEncodingMethod();
    }

    /// <summary>
    /// Creates the MP3 audio encoding method.
    /// </summary>
    /// <param name="useAverageBitRateEncoding">if set to <c>true</c> [use average bit rate encoding].</param>
    /// <returns></returns>
    public MP3AudioEncodingMethod CreateMp3AudioEncodingMethod(bool useAverageBitRateEncoding)
    {
        // Reads all three audio combos, so each of them needs a selection.
        var bitrate =
            (MP3BitRate)TypeToUiConverter.GetValue(typeof(MP3BitRate), comboBoxAudioBitrate.SelectedItem.ToString());
        var encode = new MP3AudioEncodingMethod
        {
            BitRate = bitrate,
            Channels =
                (AudioChannels)TypeToUiConverter.GetValue(typeof(AudioChannels), comboBoxAudioChannels.SelectedItem.ToString()),
            SamplingRate =
                (AudioSamplingRate)TypeToUiConverter.GetValue(typeof(AudioSamplingRate), comboBoxAudioSampleRate.SelectedItem.ToString()),
            UseAverageBitRateEncoding = useAverageBitRateEncoding
        };

        return encode;
    }

    /// <summary>
    /// Creates the ADPCM encoding method.
    /// </summary>
    /// <returns></returns>
    public AdpcmAudioEncodingMethod CreateAdpcmEncodingMethod()
    {
        return new AdpcmAudioEncodingMethod();
    }

    /// <summary>
    /// The encoder is built first, then the name is checked, then the overwrite prompt is shown,
    /// and only then is anything written. Any early return leaves the dialog open and writes
    /// nothing.
    /// </summary>
    private void buttonSave_Click(object sender, EventArgs e)
    {
        var encoder = CreateEncoder();

        var fileName = textBoxSaveProfile.Text.Trim();
        // The extension is added here because both the legality check and the save path work on
        // the full file name.
        var fileNameAndExt = textBoxSaveProfile.Text.Trim() + ".xml";

        // Protected names are refused, so a saved profile can never replace one of those files.
        if (EncodingSettings.IsProtectedName(fileName))
        {
            MessageBoxEx.ShowWarning(string.Format(Properties.Resources.ERROR_SETTINGFILE_PROTECTED, fileName));
            return;
        }
        if (Zaldaren.IO.FileHelper.IsLegalName(fileNameAndExt) == false)
        {
            MessageBoxEx.ShowWarning(string.Format(Properties.Resources.ERROR_SETTINGFILE_INVALID, fileName));
            return;
        }

        var pathToSave = Path.Combine(EncodingSettings.UserSettingsPath, fileNameAndExt);

        //check if it exists
        if (File.Exists(pathToSave))
        {
            //prompt to overwrite
            if (MessageBoxEx.ShowWarning(string.Format(Properties.Resources.PROMPT_SETTINGFILE_OVERWRITE, fileName),
                MessageBoxButtons.YesNo) == DialogResult.No)
            {
                // Choosing No keeps the existing file and leaves the dialog open.
                return;
            }
        }

        // Saves to UserSettingsPath, and the owning control is then given the name without its
        // extension. Setting DialogResult to OK closes the modal dialog.
        Encoding.Encoder.SaveToXml(encoder, pathToSave);

        //update the user controls in the main form
        encodingSettingsUserControl.LoadSetting(fileName);

        //all done with this dialog
        DialogResult = DialogResult.OK;
    }

    private void linkLabelExAdvancedVideoSettings_Click(object sender, EventArgs e)
    {
        // Shown modally with this dialog as owner. Because the instance is reused, what is entered
        // there stays for later saves.
        advancedVideoSettingsDialog.ShowDialog(this);
    }

    private void numericUpDownVideoWidth_ValueChanged(object sender, EventArgs e)
    {
        // The indicator stores the new size, and Invalidate makes it repaint.
        videoSizeIndicator.VideoWidth = (int)numericUpDownVideoWidth.Value;
        videoSizeIndicator.Invalidate();
    }

    private void numericUpDownVideoHeight_ValueChanged(object sender, EventArgs e)
    {
        videoSizeIndicator.VideoHeight = (int)numericUpDownVideoHeight.Value;
        videoSizeIndicator.Invalidate();
    }

    /// <summary>
    /// The advanced dialog is not in components, so it has to be disposed separately here, and only
    /// when disposing is true.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        if (disposing)
        {
            advancedVideoSettingsDialog.Dispose();
        }
        base.Dispose(disposing);
    }

    #endregion Methods

    #region Fields

    private readonly Zaldaren.Video.Design.UserControls.EncodingSettingsUserControl encodingSettingsUserControl;

    private readonly AdvancedVideoSettings advancedVideoSettingsDialog;

    private System.ComponentModel.IContainer components;

    private System.Windows.Forms.GroupBox groupBoxAudioQuality;

    private System.Windows.Forms.Label labelAudioBitrate;

    private ComboBoxEx comboBoxAudioBitrate;

    private System.Windows.Forms.Label labelAudioSampleRate;

    private ComboBoxEx comboBoxAudioSampleRate;

    private System.Windows.Forms.Label labelAudioChannels;

    private ComboBoxEx comboBoxAudioChannels;

    private ComboBoxEx comboBoxVideoEncodingMethod;

    private ComboBoxEx comboBoxVideoBitrate;

    private System.Windows.Forms.Label labelVideoEncodingMethod;

    private System.Windows.Forms.Label labelVideoBitrate;

    private System.Windows.Forms.GroupBox groupBoxVideoQuality;

    private LinkLabelEx linkLabelExAdvancedVideoSettings;

    private SpinButtonEx numericUpDownVideoHeight;

    private System.Windows.Forms.Label labelVideoSizeSeperator;

    private SpinButtonEx numericUpDownVideoWidth;

    private System.Windows.Forms.Label labelVideoSize;

    private System.Windows.Forms.TextBox textBoxSaveProfile;

    private System.Windows.Forms.Label labelSaveProfile;

    private ZaldarenButton buttonSave;

    private ZaldarenButton buttonCancel;

    private VideoSizeIndicator videoSizeIndicator;

    #endregion Fields
    /// <summary>
    /// Builds the child controls on top of the panel and buttons from BaseDialogForm. Each
    /// SetChildIndex(…, 0) call moves a control to the front, so buttonCancel ends up frontmost.
    /// CancelButton makes Escape trigger buttonCancel, and its DialogResult of Cancel closes the
    /// dialog without saving.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdvancedEncodingDialog));
        this.groupBoxAudioQuality = new System.Windows.Forms.GroupBox();
        this.labelAudioChannels = new System.Windows.Forms.Label();
        this.comboBoxAudioChannels = new Zaldaren.Windows.Forms.ComboBoxEx();
        this.labelAudioBitrate = new System.Windows.Forms.Label();
        this.comboBoxAudioBitrate = new Zaldaren.Windows.Forms.ComboBoxEx();
        this.labelAudioSampleRate = new System.Windows.Forms.Label();
        this.comboBoxAudioSampleRate = new Zaldaren.Windows.Forms.ComboBoxEx();
        this.comboBoxVideoEncodingMethod = new Zaldaren.Windows.Forms.ComboBoxEx();
        this.comboBoxVideoBitrate = new Zaldaren.Windows.Forms.ComboBoxEx();
        this.labelVideoEncodingMethod = new System.Windows.Forms.Label();
        this.labelVideoBitrate = new System.Windows.Forms.Label();
        this.groupBoxVideoQuality = new System.Windows.Forms.GroupBox();
        this.videoSizeIndicator = new Zaldaren.Video.Design.UserControls.VideoSizeIndicator();
        this.linkLabelExAdvancedVideoSettings = new Zaldaren.Windows.Forms.LinkLabelEx();
        this.numericUpDownVideoHeight = new Zaldaren.Windows.Forms.SpinButtonEx();
        this.labelVideoSizeSeperator = new System.Windows.Forms.Label();
        this.numericUpDownVideoWidth = new Zaldaren.Windows.Forms.SpinButtonEx();
        this.labelVideoSize = new System.Windows.Forms.Label();
        this.textBoxSaveProfile = new System.Windows.Forms.TextBox();
        this.labelSaveProfile = new System.Windows.Forms.Label();
        this.buttonSave = new Zaldaren.Windows.Forms.ZaldarenButton();
        this.buttonCancel = new Zaldaren.Windows.Forms.ZaldarenButton();
        this.bottomPanel.SuspendLayout();
        this.groupBoxAudioQuality.SuspendLayout();
        this.groupBoxVideoQuality.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.numericUpDownVideoHeight)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.numericUpDownVideoWidth)).BeginInit();
        this.SuspendLayout();
        // 
        // bottomPanel
        // 
        resources.ApplyResources(this.bottomPanel, "bottomPanel");
        // 
        // cancelButton
        // 
        resources.ApplyResources(this.cancelButton, "cancelButton");
        // 
        // okButton
        // 
        resources.ApplyResources(this.okButton, "okButton");
        // 
        // learnMoreLabel
        // 
        resources.ApplyResources(this.learnMoreLabel, "learnMoreLabel");
        // 
        // groupBoxAudioQuality
        // 
        this.groupBoxAudioQuality.BackColor = System.Drawing.Color.Transparent;
        this.groupBoxAudioQuality.Controls.Add(this.labelAudioChannels);
        this.groupBoxAudioQuality.Controls.Add(this.comboBoxAudioChannels);
        this.groupBoxAudioQuality.Controls.Add(this.labelAudioBitrate);
        this.groupBoxAudioQuality.Controls.Add(this.comboBoxAudioBitrate);
        this.groupBoxAudioQuality.Controls.Add(this.labelAudioSampleRate);
        this.groupBoxAudioQuality.Controls.Add(this.comboBoxAudioSampleRate);
        resources.ApplyResources(this.groupBoxAudioQuality, "groupBoxAudioQuality");
        this.groupBoxAudioQuality.Name = "groupBoxAudioQuality";
        this.groupBoxAudioQuality.TabStop = false;
        // 
        // labelAudioChannels
        // 
        resources.ApplyResources(this.labelAudioChannels, "labelAudioChannels");
        this.labelAudioChannels.Name = "labelAudioChannels";
        // 
        // comboBoxAudioChannels
        // 
        this.comboBoxAudioChannels.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
        this.comboBoxAudioChannels.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.comboBoxAudioChannels.FormattingEnabled = true;
        resources.ApplyResources(this.comboBoxAudioChannels, "comboBoxAudioChannels");
        this.comboBoxAudioChannels.Name = "comboBoxAudioChannels";
        // 
        // labelAudioBitrate
        // 
        resources.ApplyResources(this.labelAudioBitrate, "labelAudioBitrate");
        this.labelAudioBitrate.Name = "labelAudioBitrate";
        // 
        // comboBoxAudioBitrate
        // 
        this.comboBoxAudioBitrate.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
        this.comboBoxAudioBitrate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.comboBoxAudioBitrate.FormattingEnabled = true;
        resources.ApplyResources(this.comboBoxAudioBitrate, "comboBoxAudioBitrate");
        this.comboBoxAudioBitrate.Name = "comboBoxAudioBitrate";
        // 
        // labelAudioSampleRate
        // 
        resources.ApplyResources(this.labelAudioSampleRate, "labelAudioSampleRate");
        this.labelAudioSampleRate.Name = "labelAudioSampleRate";
        // 
        // comboBoxAudioSampleRate
        // 
        this.comboBoxAudioSampleRate.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
        this.comboBoxAudioSampleRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.comboBoxAudioSampleRate.FormattingEnabled = true;
        resources.ApplyResources(this.comboBoxAudioSampleRate, "comboBoxAudioSampleRate");
        this.comboBoxAudioSampleRate.Name = "comboBoxAudioSampleRate";
        // 
        // comboBoxVideoEncodingMethod
        // 
        this.comboBoxVideoEncodingMethod.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
        this.comboBoxVideoEncodingMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.comboBoxVideoEncodingMethod.FormattingEnabled = true;
        resources.ApplyResources(this.comboBoxVideoEncodingMethod, "comboBoxVideoEncodingMethod");
        this.comboBoxVideoEncodingMethod.Name = "comboBoxVideoEncodingMethod";
        // 
        // comboBoxVideoBitrate
        // 
        this.comboBoxVideoBitrate.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
        this.comboBoxVideoBitrate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.comboBoxVideoBitrate.FormattingEnabled = true;
        resources.ApplyResources(this.comboBoxVideoBitrate, "comboBoxVideoBitrate");
        this.comboBoxVideoBitrate.Name = "comboBoxVideoBitrate";
        // 
        // labelVideoEncodingMethod
        // 
        resources.ApplyResources(this.labelVideoEncodingMethod, "labelVideoEncodingMethod");
        this.labelVideoEncodingMethod.Name = "labelVideoEncodingMethod";
        // 
        // labelVideoBitrate
        // 
        resources.ApplyResources(this.labelVideoBitrate, "labelVideoBitrate");
        this.labelVideoBitrate.Name = "labelVideoBitrate";
        // 
        // groupBoxVideoQuality
        // 
        this.groupBoxVideoQuality.BackColor = System.Drawing.Color.Transparent;
        this.groupBoxVideoQuality.Controls.Add(this.videoSizeIndicator);
        this.groupBoxVideoQuality.Controls.Add(this.linkLabelExAdvancedVideoSettings);
        this.groupBoxVideoQuality.Controls.Add(this.numericUpDownVideoHeight);
        this.groupBoxVideoQuality.Controls.Add(this.labelVideoSizeSeperator);
        this.groupBoxVideoQuality.Controls.Add(this.numericUpDownVideoWidth);
        this.groupBoxVideoQuality.Controls.Add(this.labelVideoSize);
        this.groupBoxVideoQuality.Controls.Add(this.labelVideoBitrate);
        this.groupBoxVideoQuality.Controls.Add(this.labelVideoEncodingMethod);
        this.groupBoxVideoQuality.Controls.Add(this.comboBoxVideoBitrate);
        this.groupBoxVideoQuality.Controls.Add(this.comboBoxVideoEncodingMethod);
        resources.ApplyResources(this.groupBoxVideoQuality, "groupBoxVideoQuality");
        this.groupBoxVideoQuality.Name = "groupBoxVideoQuality";
        this.groupBoxVideoQuality.TabStop = false;
        // 
        // videoSizeIndicator
        // 
        resources.ApplyResources(this.videoSizeIndicator, "videoSizeIndicator");
        this.videoSizeIndicator.AllowHitTest = true;
        this.videoSizeIndicator.BackColor = System.Drawing.Color.Transparent;
        this.videoSizeIndicator.ForeColor = System.Drawing.Color.Black;
        this.videoSizeIndicator.Name = "videoSizeIndicator";
        this.videoSizeIndicator.TabStop = false;
        this.videoSizeIndicator.VideoHeight = 0;
        this.videoSizeIndicator.VideoWidth = 0;
        // 
        // linkLabelExAdvancedVideoSettings
        // 
        this.linkLabelExAdvancedVideoSettings.ActiveColor = System.Drawing.Color.FromArgb(((int)(((byte)(49)))), ((int)(((byte)(106)))), ((int)(((byte)(197)))));
        resources.ApplyResources(this.linkLabelExAdvancedVideoSettings, "linkLabelExAdvancedVideoSettings");
        this.linkLabelExAdvancedVideoSettings.BackColor = System.Drawing.Color.Transparent;
        this.linkLabelExAdvancedVideoSettings.DisabledColor = System.Drawing.SystemColors.GrayText;
        this.linkLabelExAdvancedVideoSettings.HoverColor = System.Drawing.Color.FromArgb(((int)(((byte)(49)))), ((int)(((byte)(106)))), ((int)(((byte)(197)))));
        this.linkLabelExAdvancedVideoSettings.Image = null;
        this.linkLabelExAdvancedVideoSettings.LeftMargin = 23;
        this.linkLabelExAdvancedVideoSettings.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
        this.linkLabelExAdvancedVideoSettings.Name = "linkLabelExAdvancedVideoSettings";
        this.linkLabelExAdvancedVideoSettings.TabStop = true;
        this.linkLabelExAdvancedVideoSettings.Click += new System.EventHandler(this.linkLabelExAdvancedVideoSettings_Click);
        // 
        // numericUpDownVideoHeight
        // 
        this.numericUpDownVideoHeight.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(234)))), ((int)(((byte)(236)))));
        resources.ApplyResources(this.numericUpDownVideoHeight, "numericUpDownVideoHeight");
        this.numericUpDownVideoHeight.Increment = 1D;
        this.numericUpDownVideoHeight.Indeterminate = false;
        this.numericUpDownVideoHeight.Maximum = 10000D;
        this.numericUpDownVideoHeight.Minimum = 24D;
        this.numericUpDownVideoHeight.Name = "numericUpDownVideoHeight";
        this.numericUpDownVideoHeight.PostFix = "";
        this.numericUpDownVideoHeight.UseVisualStyleBackColor = false;
        this.numericUpDownVideoHeight.Value = 24D;
        this.numericUpDownVideoHeight.ValueAsFloat = 24F;
        this.numericUpDownVideoHeight.ValueChanged += new System.EventHandler(this.numericUpDownVideoHeight_ValueChanged);
        // 
        // labelVideoSizeSeperator
        // 
        resources.ApplyResources(this.labelVideoSizeSeperator, "labelVideoSizeSeperator");
        this.labelVideoSizeSeperator.Name = "labelVideoSizeSeperator";
        // 
        // numericUpDownVideoWidth
        // 
        this.numericUpDownVideoWidth.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(234)))), ((int)(((byte)(236)))));
        resources.ApplyResources(this.numericUpDownVideoWidth, "numericUpDownVideoWidth");
        this.numericUpDownVideoWidth.Increment = 1D;
        this.numericUpDownVideoWidth.Indeterminate = false;
        this.numericUpDownVideoWidth.Maximum = 10000D;
        this.numericUpDownVideoWidth.Minimum = 34D;
        this.numericUpDownVideoWidth.Name = "numericUpDownVideoWidth";
        this.numericUpDownVideoWidth.PostFix = "";
        this.numericUpDownVideoWidth.UseVisualStyleBackColor = false;
        this.numericUpDownVideoWidth.Value = 34D;
        this.numericUpDownVideoWidth.ValueAsFloat = 34F;
        this.numericUpDownVideoWidth.ValueChanged += new System.EventHandler(this.numericUpDownVideoWidth_ValueChanged);
        // 
        // labelVideoSize
        // 
        resources.ApplyResources(this.labelVideoSize, "labelVideoSize");
        this.labelVideoSize.Name = "labelVideoSize";
        // 
        // textBoxSaveProfile
        // 
        resources.ApplyResources(this.textBoxSaveProfile, "textBoxSaveProfile");
        this.textBoxSaveProfile.Name = "textBoxSaveProfile";
        // 
        // labelSaveProfile
        // 
        resources.ApplyResources(this.labelSaveProfile, "labelSaveProfile");
        this.labelSaveProfile.BackColor = System.Drawing.Color.Transparent;
        this.labelSaveProfile.Name = "labelSaveProfile";
        // 
        // buttonSave
        // 
        this.buttonSave.BackColor = System.Drawing.Color.White;
        resources.ApplyResources(this.buttonSave, "buttonSave");
        this.buttonSave.Name = "buttonSave";
        this.buttonSave.UseVisualStyleBackColor = true;
        this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
        // 
        // buttonCancel
        // 
        this.buttonCancel.BackColor = System.Drawing.Color.White;
        this.buttonCancel.CausesValidation = false;
        this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        resources.ApplyResources(this.buttonCancel, "buttonCancel");
        this.buttonCancel.Name = "buttonCancel";
        this.buttonCancel.UseVisualStyleBackColor = true;
        // 
        // AdvancedEncodingDialog
        // 
        resources.ApplyResources(this, "$this");
        this.CancelButton = this.buttonCancel;
        this.Controls.Add(this.buttonCancel);
        this.Controls.Add(this.buttonSave);
        this.Controls.Add(this.labelSaveProfile);
        this.Controls.Add(this.textBoxSaveProfile);
        this.Controls.Add(this.groupBoxAudioQuality);
        this.Controls.Add(this.groupBoxVideoQuality);
        this.HelpButton = true;
        this.Name = "AdvancedEncodingDialog";
        this.Controls.SetChildIndex(this.bottomPanel, 0);
        this.Controls.SetChildIndex(this.groupBoxVideoQuality, 0);
        this.Controls.SetChildIndex(this.groupBoxAudioQuality, 0);
        this.Controls.SetChildIndex(this.textBoxSaveProfile, 0);
        this.Controls.SetChildIndex(this.labelSaveProfile, 0);
        this.Controls.SetChildIndex(this.buttonSave, 0);
        this.Controls.SetChildIndex(this.buttonCancel, 0);
        this.bottomPanel.ResumeLayout(false);
        this.groupBoxAudioQuality.ResumeLayout(false);
        this.groupBoxAudioQuality.PerformLayout();
        this.groupBoxVideoQuality.ResumeLayout(false);
        this.groupBoxVideoQuality.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.numericUpDownVideoHeight)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.numericUpDownVideoWidth)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
