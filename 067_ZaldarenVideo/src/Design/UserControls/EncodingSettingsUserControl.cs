/*
 * Lets the user pick a named encoding setting from a drop-down list and shows a summary of it: a
 * VideoSizeIndicator for the output dimensions and three lines of text for size, bit rates and
 * audio. LoadSetting or UpdateControls fills the list. Each selection change raises
 * SelectedIndexChanged, which redraws the summary through UpdateControlsForEncodingSetting.
 * Initialize creates the AdvancedEncodingDialog that both the summary lookup and the Customize
 * link use, so it must run before the link is clicked. A confirmed dialog refreshes the summary.
 */
namespace Zaldaren.Video.Design.UserControls
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Windows.Forms;
    using Zaldaren.Video;
    using Zaldaren.Video.Design.Dialogs;
    using Zaldaren.Windows.Forms;
    using Zaldaren.Video.Design;

    [ToolboxItem(false)]
    public sealed partial class EncodingSettingsUserControl : UserControl
    {
        public EncodingSettingsUserControl()
        {
            InitializeComponent();

            // Clears the placeholder summary text set in the designer, so nothing shows until a
            // setting is selected.
            labelVideoDimensionsSummary.Text = "";
        }

        public Zaldaren.Video.Design.Dialogs.AdvancedEncodingDialog AdvancedDialog { get; private set; }

        // Gets the selected setting.
        public string SettingName
        {
            get
            {
                if (comboBoxEncodingSettings.SelectedItem != null)
                {
                    var summary = comboBoxEncodingSettings.SelectedItem as EncodingSettingSummary;
                    if (summary != null)
                    {
                        return summary.Name;
                    }
                }

                // Falls back to the default name when nothing is selected or the selected item is
                // not an EncodingSettingSummary.
                return EncodingSettings.DefaultSettingName;
            }

            set
            {
                // Matches an item's display text exactly. A name not in the list leaves the
                // selection unchanged, while a new index raises SelectedIndexChanged, which
                // refreshes the summary.
                int index = comboBoxEncodingSettings.FindStringExact(value);
                if (index >= 0)
                {
                    comboBoxEncodingSettings.SelectedIndex = index;
                }
            }
        }

        public void LoadSetting(string settingName)
        {
            EncodingSettings.LoadComboBoxWithEncodingSettings(comboBoxEncodingSettings, settingName);
            // Refreshes the summary directly rather than relying on a selection change during the
            // load.
            UpdateControlsForEncodingSetting();
        }

        /// <summary>
        /// Sets the output video dimensions &amp; other settings summary based on the current setting.
        /// </summary>
        public void UpdateControlsForEncodingSetting()
        {
            var item = EncodingSettings.GetSelectedEncodingSettingSummary(comboBoxEncodingSettings, AdvancedDialog);

            if (item != null)
            {
                // populate output video size & unique information
                linkLabelExCustomize.Enabled = item.CanCustomize;

                // A setting with custom text shows that text, and the indicator is drawn at three
                // quarters of the slide size: 0.75 × 686 rounds to 514, and 0.75 × 424 is 318.
                if (!string.IsNullOrEmpty(item.CustomText))
                {
                    labelVideoDimensionsSummary.Text = item.CustomText;
                    videoSizeIndicator.VideoWidth = (int)Math.Round(0.75 * VideoSizeIndicator.SlideWidth);
                    videoSizeIndicator.VideoHeight = (int)Math.Round(0.75 * VideoSizeIndicator.SlideHeight);

                    videoSizeIndicator.Invalidate();
                }
                else
                {
                    // For example, a 1280x720 setting with video rate 2000, channels text Stereo
                    // and audio rate 128 reads "Fits inside 1280x720", "2000kb bit rate" and
                    // "Stereo audio at 128kbps" on three lines.
                    labelVideoDimensionsSummary.Text = string.Format("Fits inside {0}x{1}\r\n{2}kb bit rate\r\n{3} audio at {4}kbps",
                        item.Size.Width,
                        item.Size.Height,
                        item.VideoBitRate,
                        item.AudioChannels,
                        item.AudioBitRate);

                    videoSizeIndicator.VideoWidth = item.Size.Width;
                    videoSizeIndicator.VideoHeight = item.Size.Height;

                    videoSizeIndicator.Invalidate();
                }
            }
        }

        /// <summary>
        /// Loads the package's encoding setting, or the default when the package is null or names
        /// none, and returns the name it used.
        /// </summary>
        public string UpdateControls(IEncodingPackage package)
        {
            // set the encoding setting first
            string setting = package != null && !string.IsNullOrEmpty(package.EncodingSetting)
                ? package.EncodingSetting
                : EncodingSettings.DefaultSettingName;

            this.LoadSetting(setting);

            return setting;
        }

        public void Initialize(IEncodingPackage package)
        {
            AdvancedDialog = new Zaldaren.Video.Design.Dialogs.AdvancedEncodingDialog(this);

            if (package != null)
            {
                AdvancedDialog.PopulateUi(package.Encoder, isReadOnly: false);
            }
        }

        private void comboBoxEncodingSettings_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateControlsForEncodingSetting();
        }

        private void linkLabelExCustomize_Click(object sender, EventArgs e)
        {
            if (!comboBoxEncodingSettings.Enabled)
            {
                return;
            }

            if (comboBoxEncodingSettings.SelectedItem == null)
            {
                return;
            }

            // Loads the dialog from a file in the user settings folder, named after the selected
            // setting with ".xml" appended.
            AdvancedDialog.LoadSettings(Path.Combine(EncodingSettings.UserSettingsPath, (comboBoxEncodingSettings.SelectedItem as EncodingSettingSummary).Name + ".xml"));
            if (AdvancedDialog.ShowDialog() == DialogResult.OK)
            {
                UpdateControlsForEncodingSetting();
            }
        }
    }
}
