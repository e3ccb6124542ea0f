using Zaldaren.Capture.Forms.CaptureSettings;
using ElbeLia.Capture.Interfaces;
using ElbeLia.Capture.Settings;
using Zaldaren.Enums;

namespace ElbeLia.Forms.CaptureSettings
{
    /// <summary>
    /// The options of View-mode slides made from a recording: captions, the mouse and the click
    /// highlights. A sibling of TestOptionsForm.
    /// </summary>
    public sealed partial class ViewOptionsForm : CaptureSettingsBase
    {
        public ViewOptionsForm(ITrainingSettings settings)
        {
            InitializeComponent();
            Text = Properties.Resources.ViewSlideOptions;

            DataBind(settings);
        }

        public ITrainingSettings Settings { get; private set; }

        private void DataBind(ITrainingSettings settings)
        {
            // With null settings, View-mode defaults are used.
            Settings = settings ?? TrainingSettings.CreateDefault(RecordingMode.View);

            checkBoxAddCaptions.Checked = Settings.ShowHintCaptions == HintCaptionSetting.AlwaysShow;
            checkBoxShowMouse.Checked = Settings.ShowMouse;
            checkBoxAddClickHighlightBoxes.Checked = Settings.AddClickHighlightBoxes;
        }

        private void SaveSettings()
        {
            Settings.RecordingMode = RecordingMode.View;
            Settings.ShowHintCaptions = checkBoxAddCaptions.Checked ? HintCaptionSetting.AlwaysShow : HintCaptionSetting.None;
            Settings.ShowMouse = checkBoxShowMouse.Checked;
            Settings.AddClickHighlightBoxes = checkBoxAddClickHighlightBoxes.Checked;
        }

        private void okButton_Click(object sender, System.EventArgs e)
        {
            SaveSettings();
        }
    }
}
