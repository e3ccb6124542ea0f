/*
 * Lets the user build a custom video and audio encoding profile, fill the controls from an XML
 * settings file, and save the result as a new XML file in the user settings folder. The
 * constructor fills the combo boxes from enum descriptions, then LoadSettings either selects
 * configured defaults or reads an Encoder from file and hands it to PopulateUI, which picks a
 * type-specific populate method. Saving runs the other way: CreateEncoder turns the selected
 * descriptions back into enum values and assembles video and audio encoding methods. A separate
 * advanced-video dialog, kept for the life of this form, adds its lossy settings to bit-rate
 * methods. After a save, the caller's settings combo box is reloaded with the new profile
 * selected.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Drawing;
using System.Drawing.Design;
using System.Xml.Serialization;
using System.IO;

using Zaldaren.Common.Video.Encoding;
using Zaldaren.Windows.Forms;
using Zaldaren.IO;
using Zaldaren.Common.Video.Encoding.UI.Properties;

using Encoder = Zaldaren.Video.Encoding.Encoder;
using Zaldaren.Video.Encoding;

namespace Zaldaren.Common.Video.Encoding.UI
{
    /// <summary>
    /// Modal dialog whose controls mirror one Encoder. Populate methods copy an Encoder into the
    /// controls, and Create methods read the controls back into a new Encoder.
    /// </summary>
    public class AdvancedEncodingDialog : BaseDialogForm
    {
        #region Private Members
        /// <summary>
        /// Video description handed in by the constructor or by a later LoadVideoInfo call.
        /// </summary>
        private VideoInfo inputVideoInfo;
        /// <summary>
        /// The caller's profile list. It is owned by the caller and only reloaded here, after a
        /// successful save, so it shows the new profile.
        /// </summary>
        private ComboBox settingsComboBox;
        #endregion

        #region GUI Controls
        /// <summary>
        /// A single instance is created in the constructor and reused for every "Advanced Video..."
        /// click, so its values carry over between openings. It is not in components, so Dispose
        /// releases it explicitly.
        /// </summary>
        private AdvancedVideoSettings advancedVideoSettingsDialog;
        private System.ComponentModel.IContainer components;
        private GroupBox groupBoxAudioQuality;
        private Label labelAudioBitrate;
        private ComboBox comboBoxAudioBitrate;
        private Label labelAudioSampleRate;
        private ComboBox comboBoxAudioSampleRate;
        private Label labelAudioChannels;
        private ComboBox comboBoxAudioChannels;
        private ComboBox comboBoxVideoEncodingMethod;
        private ComboBox comboBoxVideoBitrate;
        private Label labelVideoEncodingMethod;
        private Label labelVideoBitrate;
        private GroupBox groupBoxVideoQuality;
        private LinkLabelEx linkLabelExAdvancedVideoSettings;
        private NumericUpDown numericUpDownVideoHeight;
        private Label labelVideoSizeSeperator;
        private NumericUpDown numericUpDownVideoWidth;
        private Label labelVideoSize;
        private TextBox textBoxSaveProfile;
        private Label labelSaveProfile;
        private ZaldarenButton buttonSave;
        private ZaldarenButton buttonCancel;
        private VideoSizeIndicator videoSizeIndicator;

       
        #endregion
        #region Constructors

        public AdvancedEncodingDialog(VideoInfo inputVideoInfo, ComboBox settingsComboBox)
        {
            // Must run first, because every later step touches controls that this call creates.
            InitializeComponent();

            HelpIndex = (int)HelpTopics.CreateCustomProfile;
            this.settingsComboBox = settingsComboBox;
            this.advancedVideoSettingsDialog = new AdvancedVideoSettings();

            // The combos are filled before LoadSettings runs, because selecting by SelectedItem
            // can only pick text that is already in the list.
            TypeToUIConverter.FillComboWithEnum(comboBoxVideoEncodingMethod, typeof(VideoEncodingType), "None, Constant Quality, Lossless");
            TypeToUIConverter.FillComboWithEnum(comboBoxVideoBitrate, typeof(VideoBitRate), "None");
            TypeToUIConverter.FillComboWithEnum(comboBoxAudioSampleRate, typeof(AudioSamplingRate), "None");
            TypeToUIConverter.FillComboWithEnum(comboBoxAudioBitrate, typeof(MP3BitRate), "None");
            TypeToUIConverter.FillComboWithEnum(comboBoxAudioChannels, typeof(AudioChannels), "None");

            LoadVideoInfo(inputVideoInfo);
            // A null file name takes the defaults branch of LoadSettings.
            LoadSettings(null);
        }
        #endregion
        #region Button Handler Methods

        #endregion
        #region Public Methods

        public void LoadVideoInfo(VideoInfo inputVideoInfo)
        {
            this.inputVideoInfo = inputVideoInfo;
        }

        public void ToggleUIEditing(bool enable)
        {
        }

        /// <summary>
        /// A null or empty name selects the defaults from AssemblySettings. Any other name is read
        /// as an Encoder XML file and its values are copied into the controls.
        /// </summary>
        public void LoadSettings(string settingsFile)
        {

            if (String.IsNullOrEmpty(settingsFile))
            {
                ToggleUIEditing(true);
                comboBoxVideoEncodingMethod.SelectedItem = AssemblySettings.GetConfig()["VideoEncodingMethod"];
                comboBoxVideoBitrate.SelectedItem = AssemblySettings.GetConfig()["VideoBitRate"];
                comboBoxAudioSampleRate.SelectedItem = AssemblySettings.GetConfig()["AudioSamplingRate"];
                comboBoxAudioBitrate.SelectedItem = AssemblySettings.GetConfig()["AudioMP3BitRate"];
                comboBoxAudioChannels.SelectedItem = AssemblySettings.GetConfig()["AudioChannels"];

                // Returning here skips the file read, so the profile name box stays as it was.
                return;
            }
            Encoder encoder = Encoder.LoadFromXml(settingsFile);
            // A missing or unreadable file fails earlier, in LoadFromXml, or here in
            // GetAttributes, before any control is changed.
            FileAttributes attributes = File.GetAttributes(settingsFile);
            // Tests only the ReadOnly flag bit, so other attributes set on the file do not affect
            // the result.
            bool isReadOnly = ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly);

            PopulateUI(encoder, isReadOnly);
            PopulateCustomProfileName(settingsFile);
        }

        /// <summary>
        /// Picks a populate method by the runtime type of each encoding method. A null method, or a
        /// type matching no branch, leaves the controls for that part unchanged, because "is" is
        /// false for null.
        /// </summary>
        public void PopulateUI(Encoder currentEncoder, bool isReadOnly)
        {
            if (currentEncoder.VideoEncodingMethod is BitRateVideoEncodingMethod)
            {
                PopulateUIFromBitRateVideoEncodingMethod((BitRateVideoEncodingMethod)currentEncoder.VideoEncodingMethod);
            }
            else if (currentEncoder.VideoEncodingMethod is ConstantQualityVideoEncodingMethod)
            {
                PopulateUIFromConstantQualityVideoEncodingMethod((ConstantQualityVideoEncodingMethod)currentEncoder.VideoEncodingMethod);
            }
            else if (currentEncoder.VideoEncodingMethod is LosslessVideoEncodingMethod)
            {
                PopulateUIFromLosslessVideoEncodingMethod((LosslessVideoEncodingMethod)currentEncoder.VideoEncodingMethod);
            }
            // Audio is checked independently of video, so an encoder with only one of the two
            // still fills that part.
            if (currentEncoder.AudioEncodingMethod is MP3AudioEncodingMethod)
            {
                PopulateUIFromMP3AudioEncodingMethod((MP3AudioEncodingMethod)currentEncoder.AudioEncodingMethod);
            }
            else if (currentEncoder.AudioEncodingMethod is AdpcmAudioEncodingMethod)
            {
                PopulateUIFromADPCMAudioEncodingMethod((AdpcmAudioEncodingMethod)currentEncoder.AudioEncodingMethod);
            }
            

        }

        public void PopulateUIFromBitRateVideoEncodingMethod(BitRateVideoEncodingMethod vidMethod)
        {
            PopulateUIFromVideoEncodingMethod(vidMethod);

            // Controls are selected by description text, the same text that CreateEncoder maps
            // back to enum values through GetValue.
            comboBoxVideoEncodingMethod.SelectedItem = TypeToUIConverter.GetDescription(vidMethod.BitRateType);
            comboBoxVideoBitrate.SelectedItem = TypeToUIConverter.GetDescription(vidMethod.BitRate);
            // NumericUpDown throws ArgumentOutOfRangeException for a value outside its range: 34
            // to 10000 for width and 24 to 10000 for height. Each assignment also raises
            // ValueChanged, which redraws the size indicator.
            numericUpDownVideoWidth.Value = vidMethod.FrameSize.Width;
            numericUpDownVideoHeight.Value = vidMethod.FrameSize.Height;
            // Hands the same method object to the advanced dialog so it can show the lossy
            // settings that live there.
            this.advancedVideoSettingsDialog.PopulateUI(vidMethod);
        }

        /// <summary>
        /// Suggests a save name from the loaded file name. A name that is not protected is used as
        /// it is.
        /// </summary>
        public void PopulateCustomProfileName(string settingsFile)
        {
            string tempFileName = Path.GetFileNameWithoutExtension(settingsFile);
            if (!EncodingSettings.IsProtectedName(tempFileName))
            {
                this.textBoxSaveProfile.Text = tempFileName;
                return;
            }
            // Example: a protected file "X.xml" gives "X Custom1". If "X Custom1.xml" already
            // exists in the user settings folder, the loop moves on to "X Custom2", and so on
            // until a free name is found.
            string tempName = Path.GetFileNameWithoutExtension(settingsFile) + " Custom";
            string newName = "";
            
            int count = 0;
            do
            {
                count++;
                newName = tempName + count.ToString();
            } while (File.Exists(Path.Combine(EncodingSettings.UserSettingsPath, newName + ".xml")));
            this.textBoxSaveProfile.Text = newName;

        }

        public void PopulateUIFromConstantQualityVideoEncodingMethod(ConstantQualityVideoEncodingMethod vidMethod)
        {
        }

        public void PopulateUIFromLosslessVideoEncodingMethod(LosslessVideoEncodingMethod vidMethod)
        {
        }

        private void PopulateUIFromVideoEncodingMethod(VideoEncodingMethod vidMethod)
        {
        }

        public void PopulateUIFromMP3AudioEncodingMethod(MP3AudioEncodingMethod audioMethod)
        {
            comboBoxAudioSampleRate.SelectedItem = TypeToUIConverter.GetDescription(audioMethod.SamplingRate);
            comboBoxAudioBitrate.SelectedItem = TypeToUIConverter.GetDescription(audioMethod.BitRate);
            comboBoxAudioChannels.SelectedItem = TypeToUIConverter.GetDescription(audioMethod.Channels);
        }

        public void PopulateUIFromADPCMAudioEncodingMethod(AdpcmAudioEncodingMethod audioMethod)
        {
        }

        /// <summary>
        /// Rebuilds the audio bitrate list from the current sample rate, giving one entry per ADPCM
        /// bits-per-sample value and trying to keep the earlier position.
        /// </summary>
        private void PopulateADPCMBitRates()
        {
            // Read before Clear, because clearing the items resets the selection.
            int lastIndex = this.comboBoxAudioBitrate.SelectedIndex;
            this.comboBoxAudioBitrate.Items.Clear();
            // Needs a sample-rate selection, because a null SelectedItem would throw on ToString.
            AudioSamplingRate samplingRate = (AudioSamplingRate)TypeToUIConverter.GetValue(typeof(AudioSamplingRate),
                this.comboBoxAudioSampleRate.SelectedItem.ToString());
            foreach (ADPCMBitsPerSample item in (ADPCMBitsPerSample[])Enum.GetValues(typeof(ADPCMBitsPerSample)))
            {
                // The product is computed in int and only the division by 1000 is in float, so
                // fractional kbps survive. For example, if the enum integers are 22050 and 4, the
                // result is 22050*4*2/1000 = 176.4, shown as "176.4 kbps".
                float bitrate = ((int)samplingRate * (int)item * 2) / (float)1000;
                // Skips entries whose product is zero or negative, such as a member whose integer
                // value is 0.
                if (bitrate > 0)
                {
                    this.comboBoxAudioBitrate.Items.Add(bitrate + " kbps");
                }
            }

            // A lastIndex of -1 (nothing selected before) also passes this test and clears the
            // selection again. An index past the new end falls back to the first entry.
            if (lastIndex < this.comboBoxAudioBitrate.Items.Count)
            {
                this.comboBoxAudioBitrate.SelectedIndex = lastIndex;
            }
            else if (this.comboBoxAudioBitrate.Items.Count > 0)
            {
                this.comboBoxAudioBitrate.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Builds a new Encoder from the current selections. The video encoding combo needs a
        /// selection, because a null SelectedItem would throw on ToString.
        /// </summary>
        public Encoder CreateEncoder()
        {
            Encoder currentEncoder = new Encoder();
            VideoEncodingMethod vidMethod = null;
            AudioEncodingMethod audioMethod = null;
            
            VideoEncodingType vidEncodingType = (VideoEncodingType)TypeToUIConverter.GetValue(typeof(VideoEncodingType),
                comboBoxVideoEncodingMethod.SelectedItem.ToString());
            // Because audioEncodeType is set to MP3 here, the switch below takes its first case
            // and builds MP3 with average-bitrate encoding off.
            AudioEncodingType audioEncodeType = (AudioEncodingType)AudioEncodingType.MP3;
            switch (vidEncodingType)
            {
                case VideoEncodingType.AverageBitRate:
                    vidMethod = CreateBitRateVideoEncodingMethod(VideoBitRateType.Average);
                    break;
                case VideoEncodingType.ConstantQuality:
                    vidMethod = CreateConstantQualityVideoEncodingMethod();
                    break;
                case VideoEncodingType.Lossless:
                    vidMethod = CreateLosslessVideoEncoder();
                    break;
                case VideoEncodingType.StaticBitRate:
                    vidMethod = CreateBitRateVideoEncodingMethod(VideoBitRateType.Static);
                    break;
                case VideoEncodingType.VBRBitRate:
                    vidMethod = CreateBitRateVideoEncodingMethod(VideoBitRateType.Variable);
                    break;
                case VideoEncodingType.None:
                    // None leaves vidMethod null, so the encoder is built with no video method.
                    break;
            }
            switch (audioEncodeType)
            {
                case AudioEncodingType.MP3:
                    audioMethod = CreateMP3AudioEncodingMethod(false);
                    break;
                case AudioEncodingType.MP3Average:
                    audioMethod = CreateMP3AudioEncodingMethod(true);
                    break;
                case AudioEncodingType.ADPCM:
                    audioMethod = CreateADPCMEncodingMethod();
                    break;
                case AudioEncodingType.None:
                    break;
            }
            currentEncoder.VideoEncodingMethod = vidMethod;
            currentEncoder.AudioEncodingMethod = audioMethod;
            return currentEncoder;
        }

        /// <summary>
        /// The three bit-rate video types differ only in the bitRateType passed in. Bit rate and
        /// frame size come from the shared controls.
        /// </summary>
        public BitRateVideoEncodingMethod CreateBitRateVideoEncodingMethod(VideoBitRateType bitRateType)
        {
            VideoBitRate bitRate = (VideoBitRate)TypeToUIConverter.GetValue(typeof(VideoBitRate),
                comboBoxVideoBitrate.SelectedItem.ToString());

            BitRateVideoEncodingMethod bitRateMethod = new BitRateVideoEncodingMethod();
            bitRateMethod.BitRateType = bitRateType;
            bitRateMethod.BitRate = bitRate;
            // Converting the decimal values to int is exact here, because both NumericUpDown
            // controls hold whole numbers within their designer limits.
            bitRateMethod.FrameSize = new Size((int)numericUpDownVideoWidth.Value,(int)numericUpDownVideoHeight.Value);
            // The advanced dialog writes its own lossy settings onto the same object, so its last
            // confirmed values go into every bit-rate encoder.
            this.advancedVideoSettingsDialog.CreateLossyVideoEncodingMethod(bitRateMethod);
            return bitRateMethod;
        }

        public ConstantQualityVideoEncodingMethod CreateConstantQualityVideoEncodingMethod()
        {
            ConstantQualityVideoEncodingMethod vidMethod = new ConstantQualityVideoEncodingMethod();
            CreateLossyVideoEncodingMethod(vidMethod);
            return vidMethod;
        }

        private void CreateLossyVideoEncodingMethod(LossyVideoEncodingMethod vidMethod)
        {

        }

        public LosslessVideoEncodingMethod CreateLosslessVideoEncoder()
        {
            LosslessVideoEncodingMethod vidMethod = new LosslessVideoEncodingMethod();
            return vidMethod;
        }

        public MP3AudioEncodingMethod CreateMP3AudioEncodingMethod(bool useAverageBitRateEncoding)
        {
            // The bitrate, channel and sample-rate combos all need a selection. Each description
            // is mapped back to its enum through GetValue.
            MP3BitRate bitRate = (MP3BitRate)TypeToUIConverter.GetValue(typeof(MP3BitRate),
                comboBoxAudioBitrate.SelectedItem.ToString());

            MP3AudioEncodingMethod audioMethod = new MP3AudioEncodingMethod();
            audioMethod.BitRate = bitRate;
            audioMethod.Channels = (AudioChannels)TypeToUIConverter.GetValue(typeof(AudioChannels),
                comboBoxAudioChannels.SelectedItem.ToString());
            audioMethod.SamplingRate = (AudioSamplingRate)TypeToUIConverter.GetValue(typeof(AudioSamplingRate),
                comboBoxAudioSampleRate.SelectedItem.ToString());
            audioMethod.UseAverageBitRateEncoding = useAverageBitRateEncoding;
            return audioMethod;
        }

        public AdpcmAudioEncodingMethod CreateADPCMEncodingMethod()
        {
            AdpcmAudioEncodingMethod audioMethod = new AdpcmAudioEncodingMethod();

            return audioMethod;

        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a modal form closes it and returns this value from
            // ShowDialog.
            DialogResult = DialogResult.OK;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            //saving a new encoding setting file
            Encoder tempEncoder = CreateEncoder();

            // Leading and trailing spaces are removed. For example, "  My Profile " becomes the
            // profile "My Profile" saved as "My Profile.xml".
            string profileName = textBoxSaveProfile.Text.Trim();
            string settingsFileName = textBoxSaveProfile.Text.Trim() + ".xml";
            //check profile name
            if (EncodingSettings.IsProtectedName(profileName))
            {
                MessageBoxEx.ShowWarning(String.Format(Zaldaren.Common.Video.Encoding.UI.Properties.Resources.ERROR_SETTINGFILE_PROTECTED, profileName), MessageBoxButtons.OK);
                return;

            }
            if (!FileHelper.IsLegalName(settingsFileName))
            {
                MessageBoxEx.ShowWarning(String.Format(Zaldaren.Common.Video.Encoding.UI.Properties.Resources.ERROR_SETTINGFILE_INVALID, profileName), MessageBoxButtons.OK);
                return;
            }
            string settingsFilePath = Path.Combine(EncodingSettings.UserSettingsPath, settingsFileName);
            //check overwrite
            if (File.Exists(settingsFilePath))
            {
                string warning = string.Format(Zaldaren.Common.Video.Encoding.UI.Properties.Resources.PROMPT_SETTINGFILE_OVERWRITE, profileName);
                // Answering No keeps the dialog open with nothing written. Yes falls through and
                // overwrites the file.
                if (MessageBoxEx.ShowWarning(warning, MessageBoxButtons.YesNo) == DialogResult.No)
                {
                    return;
                }
            }
            Encoder.SaveToXml(tempEncoder, settingsFilePath);
            // Reloads the caller's combo after the file exists, so the new profile can be found
            // and selected by name.
            EncodingSettings.LoadComboBoxWithEncodingSettings(settingsComboBox, profileName);
            DialogResult = DialogResult.OK;
        }
        #endregion
        #region Misc Control Update Methods
        private void comboBoxVideoEncodingMethod_SelectedIndexChanged(object sender, EventArgs e)
        {
           
        }

        private void comboBoxAudioEncodingMethod_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void comboBoxAudioSampleRate_SelectedIndexChanged(object sender, EventArgs e)
        {
            
        }
        #endregion
        #region Validate Form
        
        #endregion
        #region Event Handlers
     
        private void linkLabelExAdvancedVideoSettings_MouseClick(object sender, MouseEventArgs e)
        {
            // Shown modally with this form as owner. Values confirmed there are read when
            // CreateBitRateVideoEncodingMethod runs.
            advancedVideoSettingsDialog.ShowDialog(this);
        }
       
        private void numericUpDownVideoWidth_ValueChanged(object sender, EventArgs e)
        {
            // Copies the new width into the indicator. Invalidate then makes it repaint with the
            // new size.
            videoSizeIndicator.VideoWidth = (int)numericUpDownVideoWidth.Value;
            videoSizeIndicator.Invalidate();
        }

        private void numericUpDownVideoHeight_ValueChanged(object sender, EventArgs e)
        {
            // Same as the width handler, but for height. Both fire when PopulateUI sets these
            // values from a loaded file.
            videoSizeIndicator.VideoHeight = (int)numericUpDownVideoHeight.Value;
            videoSizeIndicator.Invalidate();
        }
        
        #endregion
        #region Windows Generated Code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The advanced dialog was created with new and not added to components, so it has to
            // be disposed here alongside them.
            if (disposing && (advancedVideoSettingsDialog != null))
            {
                advancedVideoSettingsDialog.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdvancedEncodingDialog));
            this.groupBoxAudioQuality = new System.Windows.Forms.GroupBox();
            this.labelAudioChannels = new System.Windows.Forms.Label();
            this.comboBoxAudioChannels = new System.Windows.Forms.ComboBox();
            this.labelAudioBitrate = new System.Windows.Forms.Label();
            this.comboBoxAudioBitrate = new System.Windows.Forms.ComboBox();
            this.labelAudioSampleRate = new System.Windows.Forms.Label();
            this.comboBoxAudioSampleRate = new System.Windows.Forms.ComboBox();
            this.comboBoxVideoEncodingMethod = new System.Windows.Forms.ComboBox();
            this.comboBoxVideoBitrate = new System.Windows.Forms.ComboBox();
            this.labelVideoEncodingMethod = new System.Windows.Forms.Label();
            this.labelVideoBitrate = new System.Windows.Forms.Label();
            this.groupBoxVideoQuality = new System.Windows.Forms.GroupBox();
            this.videoSizeIndicator = new Zaldaren.Common.Video.Encoding.UI.VideoSizeIndicator();
            this.linkLabelExAdvancedVideoSettings = new Zaldaren.Windows.Forms.LinkLabelEx();
            this.numericUpDownVideoHeight = new System.Windows.Forms.NumericUpDown();
            this.labelVideoSizeSeperator = new System.Windows.Forms.Label();
            this.numericUpDownVideoWidth = new System.Windows.Forms.NumericUpDown();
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
            this.bottomPanel.Location = new System.Drawing.Point(0, 277);
            this.bottomPanel.Size = new System.Drawing.Size(521, 40);
            this.bottomPanel.Visible = false;
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(898, 9);
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(818, 9);
            // 
            // informationPanel
            // 
            this.informationPanel.Size = new System.Drawing.Size(521, 61);
            this.informationPanel.Content = "Specify custom encoding settings";
            this.informationPanel.Title = "Custom Encoding";
            // 
            // learnMoreLabel
            // 
            this.learnMoreLabel.Size = new System.Drawing.Size(709, 23);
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
            this.groupBoxAudioQuality.Location = new System.Drawing.Point(289, 72);
            this.groupBoxAudioQuality.Name = "groupBoxAudioQuality";
            this.groupBoxAudioQuality.Size = new System.Drawing.Size(220, 200);
            this.groupBoxAudioQuality.TabIndex = 3;
            this.groupBoxAudioQuality.TabStop = false;
            this.groupBoxAudioQuality.Text = "Audio";
            // 
            // labelAudioChannels
            // 
            this.labelAudioChannels.AutoSize = true;
            this.labelAudioChannels.Location = new System.Drawing.Point(26, 80);
            this.labelAudioChannels.Name = "labelAudioChannels";
            this.labelAudioChannels.Size = new System.Drawing.Size(55, 13);
            this.labelAudioChannels.TabIndex = 7;
            this.labelAudioChannels.Text = "Channels:";
            // 
            // comboBoxAudioChannels
            // 
            this.comboBoxAudioChannels.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAudioChannels.FormattingEnabled = true;
            this.comboBoxAudioChannels.Location = new System.Drawing.Point(87, 77);
            this.comboBoxAudioChannels.Name = "comboBoxAudioChannels";
            this.comboBoxAudioChannels.Size = new System.Drawing.Size(121, 21);
            this.comboBoxAudioChannels.TabIndex = 6;
            // 
            // labelAudioBitrate
            // 
            this.labelAudioBitrate.AutoSize = true;
            this.labelAudioBitrate.Location = new System.Drawing.Point(38, 25);
            this.labelAudioBitrate.Name = "labelAudioBitrate";
            this.labelAudioBitrate.Size = new System.Drawing.Size(43, 13);
            this.labelAudioBitrate.TabIndex = 5;
            this.labelAudioBitrate.Text = "Bitrate:";
            // 
            // comboBoxAudioBitrate
            // 
            this.comboBoxAudioBitrate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAudioBitrate.FormattingEnabled = true;
            this.comboBoxAudioBitrate.Location = new System.Drawing.Point(87, 22);
            this.comboBoxAudioBitrate.Name = "comboBoxAudioBitrate";
            this.comboBoxAudioBitrate.Size = new System.Drawing.Size(121, 21);
            this.comboBoxAudioBitrate.TabIndex = 4;
            // 
            // labelAudioSampleRate
            // 
            this.labelAudioSampleRate.AutoSize = true;
            this.labelAudioSampleRate.Location = new System.Drawing.Point(10, 52);
            this.labelAudioSampleRate.Name = "labelAudioSampleRate";
            this.labelAudioSampleRate.Size = new System.Drawing.Size(71, 13);
            this.labelAudioSampleRate.TabIndex = 3;
            this.labelAudioSampleRate.Text = "Sample Rate:";
            // 
            // comboBoxAudioSampleRate
            // 
            this.comboBoxAudioSampleRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAudioSampleRate.FormattingEnabled = true;
            this.comboBoxAudioSampleRate.Location = new System.Drawing.Point(87, 49);
            this.comboBoxAudioSampleRate.Name = "comboBoxAudioSampleRate";
            this.comboBoxAudioSampleRate.Size = new System.Drawing.Size(121, 21);
            this.comboBoxAudioSampleRate.TabIndex = 2;
            this.comboBoxAudioSampleRate.SelectedIndexChanged += new System.EventHandler(this.comboBoxAudioSampleRate_SelectedIndexChanged);
            // 
            // comboBoxVideoEncodingMethod
            // 
            this.comboBoxVideoEncodingMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxVideoEncodingMethod.FormattingEnabled = true;
            this.comboBoxVideoEncodingMethod.Location = new System.Drawing.Point(105, 22);
            this.comboBoxVideoEncodingMethod.Name = "comboBoxVideoEncodingMethod";
            this.comboBoxVideoEncodingMethod.Size = new System.Drawing.Size(146, 21);
            this.comboBoxVideoEncodingMethod.TabIndex = 2;
            this.comboBoxVideoEncodingMethod.SelectedIndexChanged += new System.EventHandler(this.comboBoxVideoEncodingMethod_SelectedIndexChanged);
            // 
            // comboBoxVideoBitrate
            // 
            this.comboBoxVideoBitrate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxVideoBitrate.FormattingEnabled = true;
            this.comboBoxVideoBitrate.Location = new System.Drawing.Point(105, 49);
            this.comboBoxVideoBitrate.Name = "comboBoxVideoBitrate";
            this.comboBoxVideoBitrate.Size = new System.Drawing.Size(146, 21);
            this.comboBoxVideoBitrate.TabIndex = 6;
            // 
            // labelVideoEncodingMethod
            // 
            this.labelVideoEncodingMethod.AutoSize = true;
            this.labelVideoEncodingMethod.Location = new System.Drawing.Point(6, 25);
            this.labelVideoEncodingMethod.Name = "labelVideoEncodingMethod";
            this.labelVideoEncodingMethod.Size = new System.Drawing.Size(93, 13);
            this.labelVideoEncodingMethod.TabIndex = 3;
            this.labelVideoEncodingMethod.Text = "Encoding Method:";
            this.labelVideoEncodingMethod.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // labelVideoBitrate
            // 
            this.labelVideoBitrate.AutoSize = true;
            this.labelVideoBitrate.Location = new System.Drawing.Point(56, 52);
            this.labelVideoBitrate.Name = "labelVideoBitrate";
            this.labelVideoBitrate.Size = new System.Drawing.Size(43, 13);
            this.labelVideoBitrate.TabIndex = 7;
            this.labelVideoBitrate.Text = "Bitrate:";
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
            this.groupBoxVideoQuality.Location = new System.Drawing.Point(12, 72);
            this.groupBoxVideoQuality.Name = "groupBoxVideoQuality";
            this.groupBoxVideoQuality.Size = new System.Drawing.Size(264, 200);
            this.groupBoxVideoQuality.TabIndex = 2;
            this.groupBoxVideoQuality.TabStop = false;
            this.groupBoxVideoQuality.Text = "Video";
            // 
            // videoSizeIndicator
            // 
            this.videoSizeIndicator.BackColor = System.Drawing.Color.Transparent;
            this.videoSizeIndicator.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("videoSizeIndicator.BackgroundImage")));
            this.videoSizeIndicator.ForeColor = System.Drawing.Color.Black;
            this.videoSizeIndicator.Location = new System.Drawing.Point(105, 108);
            this.videoSizeIndicator.Name = "videoSizeIndicator";
            this.videoSizeIndicator.Size = new System.Drawing.Size(69, 44);
            this.videoSizeIndicator.TabIndex = 16;
            this.videoSizeIndicator.VideoHeight = 0;
            this.videoSizeIndicator.VideoWidth = 0;
            // 
            // linkLabelExAdvancedVideoSettings
            // 
            this.linkLabelExAdvancedVideoSettings.AutoSize = true;
            this.linkLabelExAdvancedVideoSettings.BackColor = System.Drawing.Color.Transparent;
            this.linkLabelExAdvancedVideoSettings.Command = null;
            this.linkLabelExAdvancedVideoSettings.Image = null;
            this.linkLabelExAdvancedVideoSettings.LeftMargin = 23;
            this.linkLabelExAdvancedVideoSettings.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.linkLabelExAdvancedVideoSettings.Location = new System.Drawing.Point(83, 164);
            this.linkLabelExAdvancedVideoSettings.Name = "linkLabelExAdvancedVideoSettings";
            this.linkLabelExAdvancedVideoSettings.Size = new System.Drawing.Size(124, 24);
            this.linkLabelExAdvancedVideoSettings.TabIndex = 15;
            this.linkLabelExAdvancedVideoSettings.Text = "Advanced Video...";
            this.linkLabelExAdvancedVideoSettings.MouseClick += new System.Windows.Forms.MouseEventHandler(this.linkLabelExAdvancedVideoSettings_MouseClick);
            // 
            // numericUpDownVideoHeight
            // 
            this.numericUpDownVideoHeight.Location = new System.Drawing.Point(193, 77);
            this.numericUpDownVideoHeight.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numericUpDownVideoHeight.Minimum = new decimal(new int[] {
            24,
            0,
            0,
            0});
            this.numericUpDownVideoHeight.Name = "numericUpDownVideoHeight";
            this.numericUpDownVideoHeight.Size = new System.Drawing.Size(58, 21);
            this.numericUpDownVideoHeight.TabIndex = 14;
            this.numericUpDownVideoHeight.Value = new decimal(new int[] {
            24,
            0,
            0,
            0});
            this.numericUpDownVideoHeight.ValueChanged += new System.EventHandler(this.numericUpDownVideoHeight_ValueChanged);
            // 
            // labelVideoSizeSeperator
            // 
            this.labelVideoSizeSeperator.AutoSize = true;
            this.labelVideoSizeSeperator.Location = new System.Drawing.Point(170, 80);
            this.labelVideoSizeSeperator.Name = "labelVideoSizeSeperator";
            this.labelVideoSizeSeperator.Size = new System.Drawing.Size(19, 13);
            this.labelVideoSizeSeperator.TabIndex = 13;
            this.labelVideoSizeSeperator.Text = "by";
            // 
            // numericUpDownVideoWidth
            // 
            this.numericUpDownVideoWidth.Location = new System.Drawing.Point(105, 77);
            this.numericUpDownVideoWidth.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numericUpDownVideoWidth.Minimum = new decimal(new int[] {
            34,
            0,
            0,
            0});
            this.numericUpDownVideoWidth.Name = "numericUpDownVideoWidth";
            this.numericUpDownVideoWidth.Size = new System.Drawing.Size(58, 21);
            this.numericUpDownVideoWidth.TabIndex = 12;
            this.numericUpDownVideoWidth.Value = new decimal(new int[] {
            34,
            0,
            0,
            0});
            this.numericUpDownVideoWidth.ValueChanged += new System.EventHandler(this.numericUpDownVideoWidth_ValueChanged);
            // 
            // labelVideoSize
            // 
            this.labelVideoSize.AutoSize = true;
            this.labelVideoSize.Location = new System.Drawing.Point(46, 79);
            this.labelVideoSize.Name = "labelVideoSize";
            this.labelVideoSize.Size = new System.Drawing.Size(53, 13);
            this.labelVideoSize.TabIndex = 11;
            this.labelVideoSize.Text = "Fit inside:";
            // 
            // textBoxSaveProfile
            // 
            this.textBoxSaveProfile.Location = new System.Drawing.Point(170, 284);
            this.textBoxSaveProfile.Name = "textBoxSaveProfile";
            this.textBoxSaveProfile.Size = new System.Drawing.Size(171, 21);
            this.textBoxSaveProfile.TabIndex = 5;
            // 
            // labelSaveProfile
            // 
            this.labelSaveProfile.AutoSize = true;
            this.labelSaveProfile.BackColor = System.Drawing.Color.Transparent;
            this.labelSaveProfile.Location = new System.Drawing.Point(96, 287);
            this.labelSaveProfile.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.labelSaveProfile.Name = "labelSaveProfile";
            this.labelSaveProfile.Size = new System.Drawing.Size(70, 13);
            this.labelSaveProfile.TabIndex = 6;
            this.labelSaveProfile.Text = "Profile name:";
            this.labelSaveProfile.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // buttonSave
            // 
            this.buttonSave.BackColor = System.Drawing.Color.White;
            this.buttonSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonSave.Location = new System.Drawing.Point(353, 282);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(75, 24);
            this.buttonSave.TabIndex = 7;
            this.buttonSave.Text = "Save";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.BackColor = System.Drawing.Color.White;
            this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonCancel.Location = new System.Drawing.Point(434, 282);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 24);
            this.buttonCancel.TabIndex = 8;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // AdvancedEncodingDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(521, 317);
            this.ControlBox = false;
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.labelSaveProfile);
            this.Controls.Add(this.textBoxSaveProfile);
            this.Controls.Add(this.groupBoxAudioQuality);
            this.Controls.Add(this.groupBoxVideoQuality);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.HelpButton = true;
            this.Name = "AdvancedEncodingDialog";
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Custom Encoding";
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.Controls.SetChildIndex(this.groupBoxVideoQuality, 0);
            this.Controls.SetChildIndex(this.groupBoxAudioQuality, 0);
            this.Controls.SetChildIndex(this.textBoxSaveProfile, 0);
            this.Controls.SetChildIndex(this.labelSaveProfile, 0);
            this.Controls.SetChildIndex(this.buttonSave, 0);
            this.Controls.SetChildIndex(this.buttonCancel, 0);
            this.Controls.SetChildIndex(this.informationPanel, 0);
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
        #endregion
        #endregion
    }
        
}
