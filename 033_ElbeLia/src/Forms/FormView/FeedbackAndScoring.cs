/*
 * A user control that shows the feedback, shuffle, scoring, attempts and survey settings of the
 * interaction on the current slide, and writes each committed combo box choice straight back to
 * that interaction. The constructor builds the controls, fills the fixed combo lists, then calls
 * UpdateControls to read the interaction into the combos before the change handlers are attached.
 * UpdateControls picks which of the graded, survey and warning panels to show, and rebuilds the
 * feedback and score lists from the interaction's supported flags. Score and feedback changes ask
 * FormView to sync and refresh, while feedback and attempts changes also repaint the main form's
 * slide layers panel.
 */
using Zaldaren.Design;
using Zaldaren.Enums;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Slides;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Windows.Forms.Metro;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Resources;

namespace ElbeLia.Forms.FormView
{
    public sealed class FeedbackAndScoring : Zaldaren.Windows.Forms.BaseUserControl
    {

        public FeedbackAndScoring()
        {
            // InitializeComponent must run first because every later step touches the
            // designer-created controls. LoadCombos has to come before UpdateControls so the
            // attempts, shuffle and require combos already hold items when their SelectedEnum is
            // set.
            InitializeComponent();
            SetImages();
            FixComboWidths();
            LoadCombos();
            UpdateControls();
            // Each handler calls GetInteraction again instead of caching it, so it acts on
            // whatever slide is current when the choice is committed, and does nothing when no
            // interaction is found.
            comboBoxAttempts.SelectionChangeCommitted += ComboBoxAttemptsSelectionChangeCommitted;
            comboBoxFeedback.SelectionChangeCommitted += ComboBoxFeedbackSelectionChangeCommitted;
            comboBoxScore.SelectionChangeCommitted += ComboBoxScoreSelectionChangeCommitted;
            comboBoxShuffle.SelectionChangeCommitted += ComboBoxShuffleSelectionChangeCommitted;
            comboBoxSurveyFeedback.SelectionChangeCommitted += ComboBoxSurveyFeedbackSelectionChangeCommitted;
            comboBoxSurveyRequire.SelectionChangeCommitted += ComboBoxSurveyRequireSelectionChangeCommitted;
            comboBoxSurveyShuffle.SelectionChangeCommitted += ComboBoxSurveyShuffleSelectionChangeCommitted;
        }

        /// <summary>
        /// Both shuffle combos write the same Shuffle property: Answers sets it true, and any other
        /// choice sets it false.
        /// </summary>
        private void ComboBoxSurveyShuffleSelectionChangeCommitted(object sender, EventArgs e)
        {
            var interaction = GetInteraction();
            if (interaction is not null)
            {
                interaction.Shuffle = (ShuffleComboItem)comboBoxSurveyShuffle.SelectedEnum == ShuffleComboItem.Answers;
            }
        }

        /// <summary>
        /// Only CanSkip sets UserMaySkip true; UpdateControls maps false back to Mandatory, so the
        /// two values round-trip.
        /// </summary>
        private void ComboBoxSurveyRequireSelectionChangeCommitted(object sender, EventArgs e)
        {
            var interaction = GetInteraction();
            if (interaction is not null)
            {
                interaction.UserMaySkip = (RequireComboItem)comboBoxSurveyRequire.SelectedEnum == RequireComboItem.CanSkip;
            }
        }

        /// <summary>
        /// Writes the same FeedbackType as the graded feedback combo, but unlike that handler it
        /// does not repaint the layers panel.
        /// </summary>
        private void ComboBoxSurveyFeedbackSelectionChangeCommitted(object sender, EventArgs e)
        {
            var interaction = GetInteraction();
            if (interaction is not null)
            {
                interaction.FeedbackType = (InteractionFeedbackType)comboBoxSurveyFeedback.SelectedEnum;
                //Change survey to reflect the changes to the feedback
                FormView.Instance.SyncInteraction();
                FormView.Instance.UpdateControls(false);
            }
        }

        private void ComboBoxShuffleSelectionChangeCommitted(object sender, EventArgs e)
        {
            var interaction = GetInteraction();
            if (interaction is not null)
            {
                interaction.Shuffle = (ShuffleComboItem)comboBoxShuffle.SelectedEnum == ShuffleComboItem.Answers;
            }
        }

        /// <summary>
        /// The score type decides in UpdateControls whether a freeform question shows the survey or
        /// the graded display panel and whether attempts stay enabled, so the write is followed by
        /// a sync and a FormView refresh.
        /// </summary>
        private void ComboBoxScoreSelectionChangeCommitted(object sender, EventArgs e)
        {
            var interaction = GetInteraction();
            if (interaction is not null)
            {
                interaction.ScoreType = (InteractionScoreType)comboBoxScore.SelectedEnum;
                FormView.Instance.SyncInteraction();
                FormView.Instance.UpdateControls(false);
            }
        }

        private void ComboBoxFeedbackSelectionChangeCommitted(object sender, EventArgs e)
        {
            var interaction = GetInteraction();
            if (interaction is not null)
            {
                interaction.FeedbackType = (InteractionFeedbackType)comboBoxFeedback.SelectedEnum;
                //Change survey to reflect the changes to the feedback
                FormView.Instance.SyncInteraction();
                FormView.Instance.UpdateControls(false);
                RefreshLayersUI();
            }
        }

        /// <summary>
        /// Attempts are written without SyncInteraction or a FormView refresh; only the layers
        /// panel is repainted.
        /// </summary>
        private void ComboBoxAttemptsSelectionChangeCommitted(object sender, EventArgs e)
        {
            var interaction = GetInteraction();
            if (interaction is not null)
            {
                interaction.Attempts = (InteractionAttempts)comboBoxAttempts.SelectedEnum;
                // Some controls on layers panel depend on feedback/retry options
                RefreshLayersUI();
            }
        }

        /// <summary>
        /// Does nothing unless the current main form is an exMainForm. Invalidate(true) also
        /// repaints the panel's child controls.
        /// </summary>
        private void RefreshLayersUI()
        {
            if (Zaldaren.Windows.Forms.Forms.MainFormBase.Current is exMainForm mainForm)
            {
                mainForm.SlideLayersPanel.Invalidate(true);
            }
        }

        /// <summary>
        /// The feedback and score combos are not loaded here, because their items depend on what
        /// the current interaction supports; UpdateControls rebuilds them on each call.
        /// </summary>
        private void LoadCombos()
        {
            comboBoxAttempts.LoadEnum(typeof(InteractionAttempts));
            
            comboBoxShuffle.LoadEnum(typeof(ShuffleComboItem));
            comboBoxSurveyShuffle.LoadEnum(typeof(ShuffleComboItem));
            comboBoxSurveyRequire.LoadEnum(typeof(RequireComboItem));
        }

        /// <summary>
        /// Returns null when there is no current slide or it is not an IStorylineSlideBase;
        /// otherwise it returns whatever that slide reports, which every caller here still checks
        /// for null.
        /// </summary>
        public IInteractionBaseShape GetInteraction()
        {
            if (ProjectProvider.CurrentSlide is IStorylineSlideBase slideBase)
            {
                return slideBase.GetInteraction();
            }
            return null;
        }

        /// <summary>
        /// When no interaction is found, nothing changes and the panels keep the state of the last
        /// slide shown.
        /// </summary>
        public void UpdateControls()
        {

            var interaction = GetInteraction();
            if (interaction is not null)
            {

                // Layout is suspended around the Show, Hide and list rebuilds, and the finally
                // block resumes it even if one of them throws.
                SuspendLayout();


                try
                {
                    // Only freeform interactions that are neither hotspot nor text-entry take the
                    // freeform branch; a freeform text-entry interaction falls through to the
                    // survey or graded branch like any other.
                    var scoringApplicable = interaction is IFreeFormInteractionBaseShape && !(interaction is IFreeFormHotspotInteractionShape) && !(interaction is IFreeFormTextEntryInteractionShape);

                    var scoringAllowed = true;

                    if (scoringApplicable)
                    {
                        // A freeform question that is not graded shows the survey display panel
                        // next to the scoring panel, and attempts are disabled for it. A graded
                        // freeform question shows the graded display panel instead.
                        if (interaction.ScoreType != InteractionScoreType.Graded)
                        {

                            scoringAllowed = false;
                            panelGradedDisplay.Hide();
                            panelSurveyDisplay.Show();
                            panelGradedScoring.Show();
                        }
                        else
                        {
                            panelSurveyDisplay.Hide();
                            panelGradedDisplay.Show();
                            panelGradedScoring.Show();
                        }


                        // This cast cannot fail, because scoringApplicable already required
                        // IFreeFormInteractionBaseShape.
                        var free = (IFreeFormInteractionBaseShape)interaction;
                        panelFreeFormWarning.Visible = !free.SlideSupportsInteraction;
                        freeFormWarningLabel.LabelText = FreeFormWarningLabel.StandardSlideViewWarning;
                    }
                    else if (interaction.IsSurvey)
                    {
                        panelGradedDisplay.Hide();
                        panelGradedScoring.Hide();
                        panelSurveyDisplay.Show();
                        panelFreeFormWarning.Hide();
                    }
                    else
                    {
                        panelGradedDisplay.Show();
                        panelGradedScoring.Show();
                        panelSurveyDisplay.Hide();
                        panelFreeFormWarning.Hide();
                    }

                    // Retry feedback also disables attempts. For example, a graded multiple-choice
                    // interaction set to Retry reaches this line with scoringAllowed true and
                    // leaves it false.
                    if (scoringAllowed && interaction.FeedbackType == InteractionFeedbackType.Retry)
                    {
                        scoringAllowed = false;
                    }

                    // The icon and label are disabled together with the combo, so the whole
                    // attempts row appears inactive.
                    pictureBoxAttempts.Enabled = comboBoxAttempts.Enabled = scoringAllowed;
                    labelAttempts.Enabled = scoringAllowed;

                    //add to list
                    comboBoxFeedback.Items.Clear();
                    comboBoxSurveyFeedback.Items.Clear();
                    // Each enum value is tested against the supported bitmask, and only values
                    // that share a set bit are listed. For example, with supported bits 1 and 4,
                    // the value 2 gives 0 and is skipped, and a zero-valued member could never be
                    // listed.
                    foreach (Zaldaren.Enums.InteractionFeedbackType val in Enum.GetValues(typeof(Zaldaren.Enums.InteractionFeedbackType)))
                    {
                        if ((interaction.SupportedFeedbackTypes & val) > 0)
                        {
                            comboBoxFeedback.AddItem(val);
                            comboBoxSurveyFeedback.AddItem(val);
                        }
                    }

                    comboBoxScore.Items.Clear();
                    foreach (Zaldaren.Enums.InteractionScoreType val in Enum.GetValues(typeof(Zaldaren.Enums.InteractionScoreType)))
                    {
                        if ((interaction.SupportedScoreTypes & val) > 0)
                        {
                            // Graded is offered only for an IFreeFormInteractionBaseShape whose
                            // IsFreeForm is true; for any other interaction it is dropped even
                            // when SupportedScoreTypes includes it.
                            if (val == InteractionScoreType.Graded)
                            {
                                var free = interaction as IFreeFormInteractionBaseShape;
                                if (free != null && free.IsFreeForm)
                                {
                                    comboBoxScore.AddItem(val);
                                }
                            }
                            else
                            {
                                comboBoxScore.AddItem(val);
                            }

                        }
                    }

                    // Selections are applied only after both lists are rebuilt, so they are chosen
                    // from the items that are valid for this interaction.
                    comboBoxAttempts.SelectedEnum = interaction.Attempts;
                    comboBoxScore.SelectedEnum = interaction.ScoreType;
                    comboBoxFeedback.SelectedEnum = comboBoxSurveyFeedback.SelectedEnum = interaction.FeedbackType;
                    comboBoxSurveyRequire.SelectedEnum = interaction.UserMaySkip ? RequireComboItem.CanSkip : RequireComboItem.Mandatory;

                    // The shuffle combos are disabled rather than hidden when shuffling is
                    // unsupported, and they still show the interaction's current Shuffle value.
                    comboBoxShuffle.Enabled = interaction.SupportsShuffle;
                    comboBoxSurveyShuffle.Enabled = interaction.SupportsShuffle;
                    // Both shuffle combos receive the same value, so the survey and graded panels
                    // agree whichever one is visible.
                    comboBoxSurveyShuffle.SelectedEnum = comboBoxShuffle.SelectedEnum = interaction.Shuffle ? ShuffleComboItem.Answers : ShuffleComboItem.None;
                }
                finally
                {
                    ResumeLayout();
                }
            }
        }

        private void SetImages()
        {
            pictureBoxFeedback.Image = StockResources.GetSharedImage(StockImages.Feedback);
            pictureBoxShuffle.Image = StockResources.GetSharedImage(StockImages.Shuffle);

            pictureBoxScore.Image = StockResources.GetSharedImage(StockImages.Score);
            pictureBoxAttempts.Image = StockResources.GetSharedImage(StockImages.Rescoring);

            pictureBoxSurveyFeedback.Image = StockResources.GetSharedImage(StockImages.Feedback);
            pictureBoxSurveyShuffle.Image = StockResources.GetSharedImage(StockImages.Shuffle);
            pictureBoxSurveyRequire.Image = StockResources.GetSharedImage(StockImages.ClipboardNote);
        }

        /// <summary>
        /// Stretches each combo to end 8 pixels short of this control's width. For example, with
        /// Width 300 and combo.Left 120, the combo becomes 172 wide.
        /// </summary>
        private void FixComboWidths()
        {
            foreach (var combo in new[] { comboBoxAttempts, comboBoxFeedback, comboBoxScore, comboBoxShuffle, comboBoxSurveyFeedback, comboBoxSurveyRequire, comboBoxSurveyShuffle })
            {
                combo.Width = Width - combo.Left - 8;
            }
        }

        /// <summary>
        /// The base call runs first so the new Width is in place when the combos are resized to
        /// track it.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
        
            FixComboWidths();
        }
       
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(FeedbackAndScoring));
            panelGradedScoring = new Zaldaren.Windows.Forms.PanelEx();
            comboBoxScore = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
            labelScoringSection = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            pictureBoxScore = new System.Windows.Forms.PictureBox();
            labelScore = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            pictureBoxAttempts = new System.Windows.Forms.PictureBox();
            labelAttempts = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            comboBoxAttempts = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
            panelSurveyDisplay = new Zaldaren.Windows.Forms.PanelEx();
            pictureBoxSurveyRequire = new System.Windows.Forms.PictureBox();
            pictureBoxSurveyShuffle = new System.Windows.Forms.PictureBox();
            pictureBoxSurveyFeedback = new System.Windows.Forms.PictureBox();
            comboBoxSurveyRequire = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
            comboBoxSurveyShuffle = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
            comboBoxSurveyFeedback = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
            labelSurveyRequire = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            labelSurveyShuffle = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            labelSurveyFeedback = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            labelDisplay = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            panelGradedDisplay = new Zaldaren.Windows.Forms.PanelEx();
            pictureBoxShuffle = new System.Windows.Forms.PictureBox();
            pictureBoxFeedback = new System.Windows.Forms.PictureBox();
            comboBoxShuffle = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
            labelShuffle = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            labelFeedbackSection = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            comboBoxFeedback = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
            labelFeedback = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            panelFreeFormWarning = new Zaldaren.Windows.Forms.PanelEx();
            freeFormWarningLabel = new FreeFormWarningLabel();
            panelGradedScoring.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBoxScore).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureBoxAttempts).BeginInit();
            panelSurveyDisplay.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBoxSurveyRequire).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureBoxSurveyShuffle).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureBoxSurveyFeedback).BeginInit();
            panelGradedDisplay.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBoxShuffle).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pictureBoxFeedback).BeginInit();
            panelFreeFormWarning.SuspendLayout();
            SuspendLayout();
            // 
            // panelGradedScoring
            // 
            resources.ApplyResources(panelGradedScoring, "panelGradedScoring");
            panelGradedScoring.Controls.Add(comboBoxScore);
            panelGradedScoring.Controls.Add(labelScoringSection);
            panelGradedScoring.Controls.Add(pictureBoxScore);
            panelGradedScoring.Controls.Add(labelScore);
            panelGradedScoring.Controls.Add(pictureBoxAttempts);
            panelGradedScoring.Controls.Add(labelAttempts);
            panelGradedScoring.Controls.Add(comboBoxAttempts);
            panelGradedScoring.Name = "panelGradedScoring";
            // 
            // comboBoxScore
            // 
            resources.ApplyResources(comboBoxScore, "comboBoxScore");
            comboBoxScore.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxScore.FormattingEnabled = true;
            comboBoxScore.Name = "comboBoxScore";
            // 
            // labelScoringSection
            // 
            resources.ApplyResources(labelScoringSection, "labelScoringSection");
            labelScoringSection.LabelType = MetroLabelType.SubHeadingDark;
            labelScoringSection.Name = "labelScoringSection";
            // 
            // pictureBoxScore
            // 
            resources.ApplyResources(pictureBoxScore, "pictureBoxScore");
            pictureBoxScore.Name = "pictureBoxScore";
            pictureBoxScore.TabStop = false;
            // 
            // labelScore
            // 
            resources.ApplyResources(labelScore, "labelScore");
            labelScore.Name = "labelScore";
            // 
            // pictureBoxAttempts
            // 
            resources.ApplyResources(pictureBoxAttempts, "pictureBoxAttempts");
            pictureBoxAttempts.Name = "pictureBoxAttempts";
            pictureBoxAttempts.TabStop = false;
            // 
            // labelAttempts
            // 
            resources.ApplyResources(labelAttempts, "labelAttempts");
            labelAttempts.Name = "labelAttempts";
            // 
            // comboBoxAttempts
            // 
            resources.ApplyResources(comboBoxAttempts, "comboBoxAttempts");
            comboBoxAttempts.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxAttempts.FormattingEnabled = true;
            comboBoxAttempts.Name = "comboBoxAttempts";
            // 
            // panelSurveyDisplay
            // 
            resources.ApplyResources(panelSurveyDisplay, "panelSurveyDisplay");
            panelSurveyDisplay.Controls.Add(pictureBoxSurveyRequire);
            panelSurveyDisplay.Controls.Add(pictureBoxSurveyShuffle);
            panelSurveyDisplay.Controls.Add(pictureBoxSurveyFeedback);
            panelSurveyDisplay.Controls.Add(comboBoxSurveyRequire);
            panelSurveyDisplay.Controls.Add(comboBoxSurveyShuffle);
            panelSurveyDisplay.Controls.Add(comboBoxSurveyFeedback);
            panelSurveyDisplay.Controls.Add(labelSurveyRequire);
            panelSurveyDisplay.Controls.Add(labelSurveyShuffle);
            panelSurveyDisplay.Controls.Add(labelSurveyFeedback);
            panelSurveyDisplay.Controls.Add(labelDisplay);
            panelSurveyDisplay.Name = "panelSurveyDisplay";
            // 
            // pictureBoxSurveyRequire
            // 
            resources.ApplyResources(pictureBoxSurveyRequire, "pictureBoxSurveyRequire");
            pictureBoxSurveyRequire.Name = "pictureBoxSurveyRequire";
            pictureBoxSurveyRequire.TabStop = false;
            // 
            // pictureBoxSurveyShuffle
            // 
            resources.ApplyResources(pictureBoxSurveyShuffle, "pictureBoxSurveyShuffle");
            pictureBoxSurveyShuffle.Name = "pictureBoxSurveyShuffle";
            pictureBoxSurveyShuffle.TabStop = false;
            // 
            // pictureBoxSurveyFeedback
            // 
            resources.ApplyResources(pictureBoxSurveyFeedback, "pictureBoxSurveyFeedback");
            pictureBoxSurveyFeedback.Name = "pictureBoxSurveyFeedback";
            pictureBoxSurveyFeedback.TabStop = false;
            // 
            // comboBoxSurveyRequire
            // 
            resources.ApplyResources(comboBoxSurveyRequire, "comboBoxSurveyRequire");
            comboBoxSurveyRequire.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxSurveyRequire.FormattingEnabled = true;
            comboBoxSurveyRequire.Name = "comboBoxSurveyRequire";
            // 
            // comboBoxSurveyShuffle
            // 
            resources.ApplyResources(comboBoxSurveyShuffle, "comboBoxSurveyShuffle");
            comboBoxSurveyShuffle.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxSurveyShuffle.FormattingEnabled = true;
            comboBoxSurveyShuffle.Name = "comboBoxSurveyShuffle";
            // 
            // comboBoxSurveyFeedback
            // 
            resources.ApplyResources(comboBoxSurveyFeedback, "comboBoxSurveyFeedback");
            comboBoxSurveyFeedback.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxSurveyFeedback.FormattingEnabled = true;
            comboBoxSurveyFeedback.Name = "comboBoxSurveyFeedback";
            // 
            // labelSurveyRequire
            // 
            resources.ApplyResources(labelSurveyRequire, "labelSurveyRequire");
            labelSurveyRequire.Name = "labelSurveyRequire";
            // 
            // labelSurveyShuffle
            // 
            resources.ApplyResources(labelSurveyShuffle, "labelSurveyShuffle");
            labelSurveyShuffle.Name = "labelSurveyShuffle";
            // 
            // labelSurveyFeedback
            // 
            resources.ApplyResources(labelSurveyFeedback, "labelSurveyFeedback");
            labelSurveyFeedback.Name = "labelSurveyFeedback";
            // 
            // labelDisplay
            // 
            resources.ApplyResources(labelDisplay, "labelDisplay");
            labelDisplay.LabelType = MetroLabelType.SubHeadingDark;
            labelDisplay.Name = "labelDisplay";
            // 
            // panelGradedDisplay
            // 
            resources.ApplyResources(panelGradedDisplay, "panelGradedDisplay");
            panelGradedDisplay.Controls.Add(pictureBoxShuffle);
            panelGradedDisplay.Controls.Add(pictureBoxFeedback);
            panelGradedDisplay.Controls.Add(comboBoxShuffle);
            panelGradedDisplay.Controls.Add(labelShuffle);
            panelGradedDisplay.Controls.Add(labelFeedbackSection);
            panelGradedDisplay.Controls.Add(comboBoxFeedback);
            panelGradedDisplay.Controls.Add(labelFeedback);
            panelGradedDisplay.Name = "panelGradedDisplay";
            // 
            // pictureBoxShuffle
            // 
            resources.ApplyResources(pictureBoxShuffle, "pictureBoxShuffle");
            pictureBoxShuffle.Name = "pictureBoxShuffle";
            pictureBoxShuffle.TabStop = false;
            // 
            // pictureBoxFeedback
            // 
            resources.ApplyResources(pictureBoxFeedback, "pictureBoxFeedback");
            pictureBoxFeedback.Name = "pictureBoxFeedback";
            pictureBoxFeedback.TabStop = false;
            // 
            // comboBoxShuffle
            // 
            resources.ApplyResources(comboBoxShuffle, "comboBoxShuffle");
            comboBoxShuffle.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxShuffle.FormattingEnabled = true;
            comboBoxShuffle.Name = "comboBoxShuffle";
            // 
            // labelShuffle
            // 
            resources.ApplyResources(labelShuffle, "labelShuffle");
            labelShuffle.Name = "labelShuffle";
            // 
            // labelFeedbackSection
            // 
            resources.ApplyResources(labelFeedbackSection, "labelFeedbackSection");
            labelFeedbackSection.LabelType = MetroLabelType.SubHeadingDark;
            labelFeedbackSection.Name = "labelFeedbackSection";
            // 
            // comboBoxFeedback
            // 
            resources.ApplyResources(comboBoxFeedback, "comboBoxFeedback");
            comboBoxFeedback.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxFeedback.FormattingEnabled = true;
            comboBoxFeedback.Name = "comboBoxFeedback";
            // 
            // labelFeedback
            // 
            resources.ApplyResources(labelFeedback, "labelFeedback");
            labelFeedback.Name = "labelFeedback";
            // 
            // panelFreeFormWarning
            // 
            resources.ApplyResources(panelFreeFormWarning, "panelFreeFormWarning");
            panelFreeFormWarning.Controls.Add(freeFormWarningLabel);
            panelFreeFormWarning.Name = "panelFreeFormWarning";
            // 
            // freeFormWarningLabel
            // 
            resources.ApplyResources(freeFormWarningLabel, "freeFormWarningLabel");
            freeFormWarningLabel.AllowHitTest = true;
            freeFormWarningLabel.BackColor = System.Drawing.Color.Transparent;
            freeFormWarningLabel.ForeColor = System.Drawing.Color.Black;
            freeFormWarningLabel.LabelText = "Warning";
            freeFormWarningLabel.Name = "freeFormWarningLabel";
            // 
            // FeedbackAndScoring
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.None;
            Controls.Add(panelGradedScoring);
            Controls.Add(panelSurveyDisplay);
            Controls.Add(panelGradedDisplay);
            Controls.Add(panelFreeFormWarning);
            Name = "FeedbackAndScoring";
            panelGradedScoring.ResumeLayout(false);
            panelGradedScoring.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBoxScore).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureBoxAttempts).EndInit();
            panelSurveyDisplay.ResumeLayout(false);
            panelSurveyDisplay.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBoxSurveyRequire).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureBoxSurveyShuffle).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureBoxSurveyFeedback).EndInit();
            panelGradedDisplay.ResumeLayout(false);
            panelGradedDisplay.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBoxShuffle).EndInit();
            ((System.ComponentModel.ISupportInitialize)pictureBoxFeedback).EndInit();
            panelFreeFormWarning.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// UpdateControls toggles this panel, panelSurveyDisplay, panelGradedDisplay and
        /// panelFreeFormWarning to match the interaction type and score type.
        /// </summary>
        private Zaldaren.Windows.Forms.PanelEx panelGradedScoring;
        private MetroComboBox comboBoxScore;
        private MetroLabel labelScoringSection;
        private System.Windows.Forms.PictureBox pictureBoxScore;
        private MetroLabel labelScore;
        private System.Windows.Forms.PictureBox pictureBoxAttempts;
        private MetroLabel labelAttempts;
        private MetroComboBox comboBoxAttempts;
        /// <summary>
        /// The survey panel has its own feedback and shuffle combos, bound to the same interaction
        /// properties as the graded display panel's combos.
        /// </summary>
        private Zaldaren.Windows.Forms.PanelEx panelSurveyDisplay;
        private System.Windows.Forms.PictureBox pictureBoxSurveyRequire;
        private System.Windows.Forms.PictureBox pictureBoxSurveyShuffle;
        private System.Windows.Forms.PictureBox pictureBoxSurveyFeedback;
        private MetroComboBox comboBoxSurveyRequire;
        private MetroComboBox comboBoxSurveyShuffle;
        private MetroComboBox comboBoxSurveyFeedback;
        private MetroLabel labelSurveyRequire;
        private MetroLabel labelSurveyShuffle;
        private MetroLabel labelSurveyFeedback;
        private MetroLabel labelDisplay;
        private Zaldaren.Windows.Forms.PanelEx panelGradedDisplay;
        private System.Windows.Forms.PictureBox pictureBoxShuffle;
        private System.Windows.Forms.PictureBox pictureBoxFeedback;
        private MetroComboBox comboBoxShuffle;
        private MetroLabel labelShuffle;
        private MetroLabel labelFeedbackSection;
        private MetroComboBox comboBoxFeedback;
        private MetroLabel labelFeedback;
        private Zaldaren.Windows.Forms.PanelEx panelFreeFormWarning;
        /// <summary>
        /// UpdateControls replaces the designer text with
        /// FreeFormWarningLabel.StandardSlideViewWarning whenever a freeform interaction is shown.
        /// </summary>
        private FreeFormWarningLabel freeFormWarningLabel;
    }
}
