using Zaldaren.Capture.Forms.CaptureSettings;
using ElbeLia.Capture.Interfaces;
using ElbeLia.Capture.Settings;
using Zaldaren.Enums;

namespace ElbeLia.Forms.CaptureSettings
{
    /// <summary>
    /// The options of Try-mode slides made from a recording: feedback, the hand cursor and the hint
    /// captions. A sibling of TestOptionsForm.
    /// </summary>
    public sealed partial class TryOptionsForm : CaptureSettingsBase
    {
        public TryOptionsForm(ITrainingSettings settings)
        {
            InitializeComponent();
            Text = Properties.Resources.TrySlideOptions;

            DataBind(settings);
        }

        public ITrainingSettings Settings { get; private set; }

        private void DataBind(ITrainingSettings settings)
        {
            // With null settings, Try-mode defaults are used.
            Settings = settings ?? TrainingSettings.CreateDefault(RecordingMode.Try);

            checkBoxShowCorrectFeedback.Checked = Settings.ShowCorrectFeedback;
            checkBoxShowIncorrectFeedback.Checked = Settings.ShowIncorrectFeedback;
            checkBoxShowTryAgainFeedback.Checked = Settings.ShowTryAgainFeedback;
            checkBoxShowHandCursor.Checked = Settings.ShowHandCursorWhenHovering;
            checkBoxShowHintCaptions.Checked = Settings.ShowHintCaptions != HintCaptionSetting.None;
        }

        private void SaveSettings()
        {
            Settings.RecordingMode = RecordingMode.Try;
            Settings.ShowCorrectFeedback = checkBoxShowCorrectFeedback.Checked;
            Settings.ShowIncorrectFeedback = checkBoxShowIncorrectFeedback.Checked;
            Settings.ShowTryAgainFeedback = checkBoxShowTryAgainFeedback.Checked;
            Settings.ShowHandCursorWhenHovering = checkBoxShowHandCursor.Checked;
            // Try-mode hints show when the pointer hovers over the step's control.
            Settings.ShowHintCaptions = checkBoxShowHintCaptions.Checked ? HintCaptionSetting.OnHover : HintCaptionSetting.None;
        }

        private void okButton_Click(object sender, System.EventArgs e)
        {
            SaveSettings();
        }
    }
}
