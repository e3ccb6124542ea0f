/*
 * Shows the test-slide options in a dialog. The constructor fills the attempts list, then loads a
 * settings object into the controls, or a default test-mode one when null is passed. Clicking OK
 * writes the controls back into that same Settings object and forces test recording mode.
 */
using Zaldaren.Capture.Forms.CaptureSettings;
using ElbeLia.Capture.Interfaces;
using ElbeLia.Capture.Settings;
using Zaldaren;

namespace ElbeLia.Forms.CaptureSettings
{
    public sealed partial class TestOptionsForm : CaptureSettingsBase
    {

        protected override InProductContentId? InProductContentId => Zaldaren.InProductContentId.TestOptionsForm;


        public TestOptionsForm(ITrainingSettings settings)
        {
            InitializeComponent();
            Text = Properties.Resources.TestSlideOptions;
            // Must run before DataBind, which selects an entry in this list by index.
            PopulateLimitAttempts();

            DataBind(settings);
        }

        private void PopulateLimitAttempts()
        {
            // Index 0 is Unlimited and index n holds n attempts, so the list index equals the
            // attempt count, with 0 meaning unlimited.
            comboBoxAttempts.Items.Add(Zaldaren.Resources.Properties.Resources.Unlimited);
            for (int i = 1; i <= 10; i++)
            {
                comboBoxAttempts.Items.Add(i);
            }
        }


        public ITrainingSettings Settings{get;private set;}

        private void DataBind(ITrainingSettings settings)
        {
            Settings = settings ?? TrainingSettings.CreateDefault(global::Zaldaren.Enums.RecordingMode.Test);

            checkBoxShowCorrectFeedback.Checked = Settings.ShowCorrectFeedback;
            checkBoxShowIncorrectFeedback.Checked = Settings.ShowIncorrectFeedback;

            checkBoxCreateResultSlide.Checked = Settings.CreateResultSlide;

            // MaxAttempts is used directly as the list index: 0 selects Unlimited and 3 selects
            // three attempts.
            comboBoxAttempts.SelectedIndex = Settings.MaxAttempts;
            checkBoxShowTryAgainFeedback.Checked = Settings.ShowTryAgainFeedback;
        }

        private void SaveSettings()
        {
            Settings.RecordingMode = global::Zaldaren.Enums.RecordingMode.Test;
            Settings.ShowCorrectFeedback = checkBoxShowCorrectFeedback.Checked;
            Settings.ShowIncorrectFeedback = checkBoxShowIncorrectFeedback.Checked;

            Settings.CreateResultSlide = checkBoxCreateResultSlide.Checked;

            Settings.MaxAttempts = comboBoxAttempts.SelectedIndex;

            Settings.ShowTryAgainFeedback = checkBoxShowTryAgainFeedback.Checked;
        }

        private void okButton_Click(object sender, System.EventArgs e)
        {
            SaveSettings();
        }

        private void comboBoxAttempts_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // With exactly one attempt (index 1) the try-again option is disabled, but its checked
            // state is kept and still saved.
            checkBoxShowTryAgainFeedback.Enabled = comboBoxAttempts.SelectedIndex != 1;
        }
    }
}
