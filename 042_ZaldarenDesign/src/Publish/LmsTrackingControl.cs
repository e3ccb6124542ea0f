/*
 * User control for choosing how completion is tracked: by a minimum number of viewed slides, by a
 * quiz result slide, or by a completion trigger. SetState loads it from an IQuizManager. It checks
 * the radio that matches TrackingMode, fills both combos, disables options the project cannot use,
 * and picks the initial selections. When the slides or quiz-results radio changes, UpdateEnabledUI
 * enables only the inputs for the checked option. SetState appends to the combos without clearing
 * them.
 */
using System.ComponentModel;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using System;

namespace Zaldaren.Design.Publish
{
    public sealed class LmsTrackingControl : BaseUserControl
    {
        private IContainer components = null;
        private MetroLabel labelYouCanTrack;
        private MetroRadioButton radioButtonSlides;
        private MetroRadioButton radioButtonQuizResults;
        private MetroLabel labelMinSlides;
        private MetroLabel labelOfXX;
        private MetroLabel labelResults;
        private MetroComboBox comboBoxResultsSlide;
        private MetroComboBox comboBoxSlides;
        private MetroRadioButton radioButtonTrigger;

        public LmsTrackingControl()
        {
            InitializeComponent();

            radioButtonQuizResults.CheckedChanged += radioButtonQuizResults_CheckedChanged;
            radioButtonSlides.CheckedChanged += radioButtonSlides_CheckedChanged;
            this.labelResults.Text = Resources.Properties.Resources.TrackReportingLabel;
        }

        private void radioButtonSlides_CheckedChanged(object sender, EventArgs e)
        {
            UpdateEnabledUI();
        }

        private void radioButtonQuizResults_CheckedChanged(object sender, EventArgs e)
        {
            UpdateEnabledUI();
        }

        private void UpdateEnabledUI()
        {
            // When the trigger radio is checked, both input groups end up disabled.
            this.labelOfXX.Enabled = this.comboBoxSlides.Enabled = this.labelMinSlides.Enabled = radioButtonSlides.Checked;
            this.labelResults.Enabled = this.comboBoxResultsSlide.Enabled = radioButtonQuizResults.Checked;
        }

        public void SetState(IQuizManager quizManager)
        {
            if (quizManager.TrackingMode == Enums.TrackingMode.Slides)
                radioButtonSlides.Checked = true;
            else if (quizManager.TrackingMode == Enums.TrackingMode.Results)
                radioButtonQuizResults.Checked = true;
            else
                radioButtonTrigger.Checked = true;

            // Items are 1-based slide numbers stored as int, so a project with 5 slides gets 1
            // through 5.
            for (int x = 0; x < quizManager.SlideCount; x++)
            {
                comboBoxSlides.Items.Add(x + 1);
            }

            foreach (IQuizResultSlide rs in quizManager.ResultSlides)
            {
                comboBoxResultsSlide.Items.Add(rs);
            }

            // Quiz-results tracking is offered only when at least one result slide exists; a saved
            // Results mode with none falls back to Slides.
            bool usable = comboBoxResultsSlide.Items.Count > 0;

            radioButtonQuizResults.Enabled = usable;
            if (radioButtonQuizResults.Checked && !usable)
                radioButtonSlides.Checked = true;

            // The trigger option follows the same rule: if the manager cannot use it, a saved
            // Trigger mode falls back to Slides.
            bool usable1 = quizManager.CanUseCompleteTrigger;

            radioButtonTrigger.Enabled = usable1;
            if (radioButtonTrigger.Checked && !usable1)
                radioButtonSlides.Checked = true;
           
            this.labelYouCanTrack.Text = Properties.Resources.LmsTrackingLabelText;
            this.labelOfXX.Text = string.Format(Properties.Resources.OfX, quizManager.SlideCount);

            // A value of -1, or a count above the slide total, selects the last item. For example,
            // with 10 slides and a stored 12, index 9 (slide 10) is selected. With no slides the
            // index is -1, so nothing is selected.
            if (quizManager.SlidesViewedToComplete == -1 || quizManager.SlidesViewedToComplete > quizManager.SlideCount)
                comboBoxSlides.SelectedIndex = comboBoxSlides.Items.Count - 1;
            else
                comboBoxSlides.SelectedItem = quizManager.SlidesViewedToComplete;

            IQuizResultSlide resultSlide = quizManager.ResultSlideToTrack;

            // The saved result slide takes priority; otherwise the first result slide is chosen,
            // if there is one.
            if (resultSlide != null)
                comboBoxResultsSlide.SelectedItem = resultSlide;
            else if (comboBoxResultsSlide.Items.Count > 0)
                comboBoxResultsSlide.SelectedIndex = 0;

            // This runs unconditionally because a radio that was already checked raises no
            // CheckedChanged, and the trigger radio has no handler.
            this.UpdateEnabledUI();
        }

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(LmsTrackingControl));
            this.labelYouCanTrack = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.radioButtonSlides = new Zaldaren.Windows.Forms.Metro.MetroRadioButton();
            this.radioButtonQuizResults = new Zaldaren.Windows.Forms.Metro.MetroRadioButton();
            this.labelMinSlides = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.labelOfXX = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.labelResults = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.comboBoxResultsSlide = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
            this.comboBoxSlides = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
            this.radioButtonTrigger = new Zaldaren.Windows.Forms.Metro.MetroRadioButton();
            this.SuspendLayout();
            // 
            // labelYouCanTrack
            // 
            resources.ApplyResources(this.labelYouCanTrack, "labelYouCanTrack");
            this.labelYouCanTrack.Name = "labelYouCanTrack";
            // 
            // radioButtonSlides
            // 
            resources.ApplyResources(this.radioButtonSlides, "radioButtonSlides");
            this.radioButtonSlides.Name = "radioButtonSlides";
            this.radioButtonSlides.TabStop = true;
            // 
            // radioButtonQuizResults
            // 
            resources.ApplyResources(this.radioButtonQuizResults, "radioButtonQuizResults");
            this.radioButtonQuizResults.Name = "radioButtonQuizResults";
            this.radioButtonQuizResults.TabStop = true;
            // 
            // labelMinSlides
            // 
            resources.ApplyResources(this.labelMinSlides, "labelMinSlides");
            this.labelMinSlides.Name = "labelMinSlides";
            // 
            // labelOfXX
            // 
            resources.ApplyResources(this.labelOfXX, "labelOfXX");
            this.labelOfXX.Name = "labelOfXX";
            // 
            // labelResults
            // 
            resources.ApplyResources(this.labelResults, "labelResults");
            this.labelResults.Name = "labelResults";
            // 
            // comboBoxResultsSlide
            // 
            resources.ApplyResources(this.comboBoxResultsSlide, "comboBoxResultsSlide");
            this.comboBoxResultsSlide.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxResultsSlide.FormattingEnabled = true;
            this.comboBoxResultsSlide.Name = "comboBoxResultsSlide";
            // 
            // comboBoxSlides
            // 
            resources.ApplyResources(this.comboBoxSlides, "comboBoxSlides");
            this.comboBoxSlides.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSlides.FormattingEnabled = true;
            this.comboBoxSlides.Name = "comboBoxSlides";
            // 
            // radioButtonTrigger
            // 
            resources.ApplyResources(this.radioButtonTrigger, "radioButtonTrigger");
            this.radioButtonTrigger.Name = "radioButtonTrigger";
            this.radioButtonTrigger.TabStop = true;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.radioButtonTrigger);
            this.Controls.Add(this.comboBoxSlides);
            this.Controls.Add(this.comboBoxResultsSlide);
            this.Controls.Add(this.labelResults);
            this.Controls.Add(this.labelOfXX);
            this.Controls.Add(this.labelMinSlides);
            this.Controls.Add(this.radioButtonQuizResults);
            this.Controls.Add(this.radioButtonSlides);
            this.Controls.Add(this.labelYouCanTrack);
            this.Name = "LmsTrackingControl";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
