/*
 * Edits the quiz settings behind the current slide's results interaction: its passing score, its
 * timer and which questions or results slides count. LoadData reads the quiz into the controls and
 * binds each grid to a new translator. It then shows one of two panel pairs, chosen by
 * comboBoxResultsFor. SaveData writes back only the fields of the selected mode, inside one undo
 * group, and afterwards stores the timer format in the player data outside that group. LoadData
 * must run before SaveData, because SaveData calls the translators that LoadData creates.
 */
using MessagePack;
using Zaldaren.Collections;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Publish;
using Zaldaren.Drawing.Text;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using ElbeLia.Properties;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Shared.Properties;
using ElbeLia.Slides;
using ElbeLia.UI.Interaction.FormView;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace ElbeLia.UI.Quiz.ResultSlide
{
    public class ResultPropertiesDesignControl : BaseUserControl
    {
        /// <summary>
        /// Created in LoadQuestionsGridList and bound to gridListQuestions. It saves the include
        /// checkboxes in questions mode and is disposed in Dispose.
        /// </summary>
        private GridListStoryQuizzingTranslator quizzingtranslator;
        /// <summary>
        /// Counterpart of quizzingtranslator for gridListResults. It is saved only when the
        /// results-slides mode is selected.
        /// </summary>
        private GridListStoryResultsTranslator resultstranslator;

        /// <summary>
        /// The break down interaction
        /// </summary>
        private IResultsInteractionShape Interaction => (Zaldaren.Design.ProjectProvider.CurrentSlide as IStorylineSlideBase).GetInteraction() as IResultsInteractionShape;
        /// <summary>
        /// Pairs a stored key with display text. The combo shows ToString, so the user sees the
        /// text while SaveData writes Key to the player data.
        /// </summary>
        private sealed class TimerFormatComboItem
        {
            public TimerFormatComboItem(string key, string value)
            {
                Key = key;
                this.value = value;
            }

            public string Key { get; }
            private readonly string value;

            /// <summary>
            /// The combo box renders each item through ToString, so the key stays hidden.
            /// </summary>
            public override string ToString()
            {
                return value;
            }
        }

        /// <summary>
        /// Everything that reads ProjectProvider.Current or wires handlers runs only when
        /// IDE.DesignMode is false.
        /// </summary>
        public ResultPropertiesDesignControl()
        {
            InitializeComponent();

            if (!IDE.DesignMode)
            {
                checkBoxEndQuiz.CheckedChanged += checkBoxEndQuiz_CheckedChanged;

                // Both panels fill panelMain and sit on top of each other;
                // UpdateResultsUIVisibility shows exactly one of them.
                panelMainQuestions.Dock = DockStyle.Fill;
                panelMainResults.Dock = DockStyle.Fill;

                // Item order is part of the contract: index 0 means questions and index 1 means
                // results slides. LoadData, SaveData and UpdateResultsUIVisibility all test
                // SelectedIndex against these positions.
                comboBoxResultsFor.Items.Add(global::ElbeLia.Properties.CaptureResources.Resources.SelectedQuestions);
                comboBoxResultsFor.Items.Add(global::ElbeLia.Properties.CaptureResources.Resources.SelectedResultsSlides);
                comboBoxResultsFor.SelectedIndex = 0;

                //combo results timer
                comboBoxTimer.Items.Add(Shared.Properties.Resources.WithFirstQuestion);
                // SaveData maps index 0 to StartOnFirstInteraction and index 1 to
                // StartOnCourseStart.
                comboBoxTimer.Items.Add(Shared.Properties.Resources.WithFirstSlide);
                comboBoxTimer.SelectedIndex = 0;

                // timer format
                foreach (DictionaryEntry item in ((IPlayerDataProvider)ProjectProvider.Current).PlayerData.GetPlayerTimerFormats())
                {
                    // Keys and values are cast with as, so an entry that isn't a string becomes
                    // null here.
                    TimerFormatComboItem tfcitem = new TimerFormatComboItem(item.Key as string, item.Value as string);
                    comboBoxTimerFormat.Items.Add(tfcitem);
                }
                // Needs at least one timer format. Index 0 stays the default until LoadData finds
                // the stored key.
                comboBoxTimerFormat.SelectedIndex = 0;

                // LoadData changes SelectedIndex in code and calls UpdateResultsUIVisibility
                // itself rather than relying on this handler.
                comboBoxResultsFor.SelectionChangeCommitted += comboBoxResultsFor_SelectionChangeCommitted;
                radioButtonCombinePoints.CheckedChanged += radioButtonCombinePoints_CheckedChanged;
            }
        }

        /// <summary>
        /// Shows the related control
        /// </summary>
        public void LoadData()
        {
            // Interaction is looked up again on each access from the current slide. It is null
            // when that slide's interaction is not an IResultsInteractionShape.
            if (Interaction == null)
            {
                return;
            }

            // Blank result slides keep the question-mode passing score disabled.
            // UpdateEnabledUI does not touch these controls, so this setting is kept.
            if (Interaction.ResultSlideType == ResultSlideType.Blank)
            {
                spinButtonScore.Enabled = false;
                labelPassingScore.Enabled = false;
                labelPct.Enabled = false;
            }

            // Whole-number spinners match the int casts SaveData applies to the score values.
            spinButtonScore.DecimalPlaces = 0;
            spinButtonScoreCombine.DecimalPlaces = 0;
            spinButtonTime.DecimalPlaces = 0;


            // Columns are defined before the translator is assigned as Project, for each grid in
            // turn.
            InitQuestionsGridList();
            LoadQuestionsGridList();

            InitResultsGridList();
            LoadResultsGridList();

            // Hidden first; UpdateResultsUIVisibility shows it again when the quiz uses results
            // slides.
            panelMainResults.Hide();


            IQuiz quiz = Interaction.GetQuiz();

            // Both score spinners get the same stored score, so either panel shows it after the
            // user switches modes.
            spinButtonScore.Value = quiz.PassingScore;
            spinButtonScoreCombine.Value = quiz.PassingScore;

            
            checkBoxEndQuiz.Checked = quiz.Timed;
            // The int cast drops fractional minutes; a 90-second limit loads as 1.
            spinButtonTime.Value = (int)quiz.TimeLimit.TotalMinutes;
            radioButtonPassEach.Checked = quiz.MustPass;
            radioButtonCombinePoints.Checked = !quiz.MustPass;

            // Maps the timer mode back to the constructor's item order, where StartOnCourseStart
            // is index 1.
            if (quiz.TimerMode == TimerMode.StartOnCourseStart)
            {
                comboBoxTimer.SelectedIndex = 1;
            }

            if (quiz.ResultsMode == QuizResultsMode.ResultsSlides)
            {
                comboBoxResultsFor.SelectedIndex = 1;
            }

            // Setting SelectedIndex in code is followed by this explicit call to apply the
            // matching panels.
            UpdateResultsUIVisibility();

            // select the timer format
            foreach (TimerFormatComboItem tfcitem in comboBoxTimerFormat.Items)
            {
                // Matches by key. If no key matches, the current selection is left as it is.
                if (tfcitem.Key == ((IPlayerDataProvider)ProjectProvider.Current).PlayerData.TimerFormat)
                {
                    comboBoxTimerFormat.SelectedItem = tfcitem;
                    break;
                }
            }

            // Runs last so the enabled states reflect the checkbox and radio values restored
            // above.
            UpdateEnabledUI();
        }

        /// <summary>
        /// Saves the data.
        /// </summary>
        public void SaveData()
        {
            if (Interaction == null)
            {
                return;
            }

            IQuiz quiz = Interaction.GetQuiz();

            // undo
            using (var grp = quiz.UndoManager.BeginUndoGrouping(global::ElbeLia.Properties.CaptureResources.Resources.EditResult))
            {
                // Registers the quiz with the undo group before any property changes, so the edits
                // below form a single undo step.
                grp.Add(quiz);

                // Only the selected mode's fields are written. Results-slides mode leaves Timed,
                // TimeLimit and TimerMode as they were, and questions mode leaves MustPass
                // unchanged.
                if (comboBoxResultsFor.SelectedIndex == 0)
                {
                    quiz.ResultsMode = QuizResultsMode.Questions;

                    quiz.PassingScore = (int)spinButtonScore.Value;

                    quiz.Timed = checkBoxEndQuiz.Checked;
                    // Written even when Timed is false, so the limit survives turning the timer
                    // off and on. A spinner value of 15 becomes 15 minutes.
                    quiz.TimeLimit = TimeSpan.FromMinutes(spinButtonTime.Value);

                    if (comboBoxTimer.SelectedIndex == 0)
                    {
                        quiz.TimerMode = TimerMode.StartOnFirstInteraction;
                    }
                    else
                    {
                        quiz.TimerMode = TimerMode.StartOnCourseStart;
                    }
                }
                else
                {
                    quiz.ResultsMode = QuizResultsMode.ResultsSlides;

                    quiz.PassingScore = (int)spinButtonScoreCombine.Value;
                    quiz.MustPass = radioButtonPassEach.Checked;
                }

                // Branches on the mode just written, so only the translator for the visible grid
                // saves its include choices.
                if (quiz.ResultsMode == QuizResultsMode.Questions)
                {
                    this.quizzingtranslator.SaveData();
                }
                else
                {
                    this.resultstranslator.SaveData();
                }

                // Called inside the group after all settings change, so trigger updates share the
                // same undo step.
                Interaction.UpdateTriggers();
            }


            // timer format
            TimerFormatComboItem tfcitem = comboBoxTimerFormat.SelectedItem as TimerFormatComboItem;
            ((IPlayerDataProvider)ProjectProvider.Current).PlayerData.TimerFormat = tfcitem.Key;
        }

        /// <summary>
        /// Refreshes enabled states once the control loads, including when LoadData has not run.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            UpdateEnabledUI();
        }

        /// <summary>
        /// A user mode change swaps the panels and then recomputes which controls are enabled.
        /// </summary>
        private void comboBoxResultsFor_SelectionChangeCommitted(object sender, EventArgs e)
        {
            UpdateResultsUIVisibility();
            UpdateEnabledUI();
        }

        private void radioButtonCombinePoints_CheckedChanged(object sender, EventArgs e)
        {
            UpdateEnabledUI();
        }

        /// <summary>
        /// Shows the grid panel and bottom panel for the selected mode and refreshes only the grid
        /// that becomes visible.
        /// </summary>
        private void UpdateResultsUIVisibility()
        {
            if (comboBoxResultsFor.SelectedIndex == 0)
            {
                panelMainResults.Hide();
                panelMainQuestions.Show();
                gridListQuestions.UpdateGrid();

                panelBottomResultOfResults.Hide();
                panelBottom.Show();
            }
            else
            {
                panelMainResults.Show();
                panelMainQuestions.Hide();
                gridListResults.UpdateGrid();

                panelBottom.Hide();
                panelBottomResultOfResults.Show();
            }
        }

        private void checkBoxEndQuiz_CheckedChanged(object sender, EventArgs e)
        {
            UpdateEnabledUI();
        }

        /// <summary>
        /// Updates the state of the enabled UI.
        /// </summary>
        private void UpdateEnabledUI()
        {
            // Chained assignment: when checkBoxEndQuiz is unchecked, the time spinner, its labels
            // and the start-timer combo are all disabled.
            spinButtonTime.Enabled = labelMinutes.Enabled = labelStartTimer.Enabled = comboBoxTimer.Enabled = checkBoxEndQuiz.Checked;

            // The timer format controls follow the same checkbox through spinButtonTime.Enabled.
            labelTimerFormat.Enabled = spinButtonTime.Enabled;

            comboBoxTimerFormat.Enabled = spinButtonTime.Enabled;

            // The combined-score controls are enabled only when points are combined. When
            // radioButtonPassEach is checked they stay visible but disabled.
            labelPassingScoreCombine.Enabled = radioButtonCombinePoints.Checked;
            spinButtonScoreCombine.Enabled = radioButtonCombinePoints.Checked;
            labelPctCombine.Enabled = radioButtonCombinePoints.Checked;
        }

        #region Question Included

        /// <summary>
        /// Inits the grid list.
        /// </summary>
        private void InitQuestionsGridList()
        {
            // Overrides the designer defaults: no drag and drop and no header editing. Rows are 51
            // high to fit the 65×40 thumbnails set below.
            gridListQuestions.AllowDragDrop = false;
            gridListQuestions.EditableGroupHeaders = false;
            gridListQuestions.RowHeight = 51;
            gridListQuestions.Appearance.AlternateRowColors = false;
            gridListQuestions.Appearance.ItemFont = Fonts.CreateDefaultFont(gridListQuestions.Appearance.ItemFont.Name, 8, FontStyle.Regular);

            // The string key tells the grid which translator field fills the column; this column
            // stretches to take the remaining width.
            GridListColumn columnName = new GridListColumn(global::ElbeLia.Properties.CaptureResources.Resources.Question, "questionText", GridListItemDisplayType.Text, 100, GridListColumnWidthType.Stretch);
            columnName.CustomImageSize = new Size(65, 40);
            columnName.DrawImageBorder = true;

            // The checkbox column is bound to the translator's include flag and sized
            // automatically.
            GridListColumn columnPassword = new GridListColumn(global::ElbeLia.Properties.CaptureResources.Resources.Include, "questionIncludeInQuiz", GridListItemDisplayType.Checkbox, 0, GridListColumnWidthType.Auto);

            gridListQuestions.Columns = new GridListColumn[] { columnName, columnPassword };
        }

        /// <summary>
        /// Loads the grid list.
        /// </summary>
        private void LoadQuestionsGridList()
        {
            // Builds a new translator over the project's scenes and the quiz; the grid reads its
            // rows through Project.
            quizzingtranslator = new GridListStoryQuizzingTranslator(Interaction.Project.Scenes, Interaction.GetQuiz());
            gridListQuestions.Project = quizzingtranslator;
        }

        #endregion

        #region Results Included

        /// <summary>
        /// Inits the grid list.
        /// </summary>
        private void InitResultsGridList()
        {
            gridListResults.AllowDragDrop = false;
            gridListResults.EditableGroupHeaders = false;
            gridListResults.RowHeight = 51;
            gridListResults.Appearance.AlternateRowColors = false;
            gridListResults.Appearance.ItemFont = Fonts.CreateDefaultFont(gridListResults.Appearance.ItemFont.Name, 8, FontStyle.Regular);

            // Reuses the questionText key for the slide name column, while the include column
            // below uses resultIncludeInQuiz.
            GridListColumn columnName = new GridListColumn(global::ElbeLia.Properties.CaptureResources.Resources.ResultsSlide, "questionText", GridListItemDisplayType.Text, 100, GridListColumnWidthType.Stretch);
            columnName.CustomImageSize = new Size(65, 40);
            columnName.DrawImageBorder = true;

            // Unlike the questions grid, the include column here has a fixed 60-pixel width.
            int width = 60;

            GridListColumn columnPassword = new GridListColumn(global::ElbeLia.Properties.CaptureResources.Resources.Include, "resultIncludeInQuiz", GridListItemDisplayType.Checkbox, width, GridListColumnWidthType.Fixed);

            gridListResults.Columns = new GridListColumn[] { columnName, columnPassword };
        }

        /// <summary>
        /// Loads the grid list.
        /// </summary>
        private void LoadResultsGridList()
        {
            // Interaction.Project is cast with as, so a project that isn't a Story is passed as
            // null.
            resultstranslator = new GridListStoryResultsTranslator(Interaction.Project as Story, Interaction.GetQuiz());
            gridListResults.Project = resultstranslator;
        }
        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Container for designer components; Dispose releases it when it exists.
        /// </summary>
        private System.ComponentModel.IContainer components;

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

            if (disposing)
            {
                // The translators are disposed only when disposing is true, and set to null so a
                // second Dispose skips them.
                if (quizzingtranslator != null)
                {
                    quizzingtranslator.Dispose();
                    quizzingtranslator = null;
                }

                if (resultstranslator != null)
                {
                    resultstranslator.Dispose();
                    resultstranslator = null;
                }
            }

            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ResultPropertiesDesignControl));
            this.panelTop = new Zaldaren.Windows.Forms.PanelEx();
            this.comboBoxResultsFor = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
            this.labelResults = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.panelMain = new Zaldaren.Windows.Forms.PanelEx();
            this.panelMainQuestions = new Zaldaren.Windows.Forms.PanelEx();
            this.gridListQuestions = new Zaldaren.Windows.Forms.GridList();
            this.panelMainResults = new Zaldaren.Windows.Forms.PanelEx();
            this.gridListResults = new Zaldaren.Windows.Forms.GridList();
            this.panelBottom = new Zaldaren.Windows.Forms.PanelEx();
            this.labelTimerFormat = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.comboBoxTimerFormat = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
            this.comboBoxTimer = new Zaldaren.Windows.Forms.Metro.MetroComboBox();
            this.labelStartTimer = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.labelPct = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.spinButtonScore = new Zaldaren.Windows.Forms.Metro.MetroNumericUpDown();
            this.spinButtonTime = new Zaldaren.Windows.Forms.Metro.MetroNumericUpDown();
            this.checkBoxEndQuiz = new Zaldaren.Windows.Forms.Metro.MetroCheckBox();
            this.labelMinutes = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.labelPassingScore = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.panelBottomResultOfResults = new Zaldaren.Windows.Forms.PanelEx();
            this.radioButtonCombinePoints = new Zaldaren.Windows.Forms.Metro.MetroRadioButton();
            this.radioButtonPassEach = new Zaldaren.Windows.Forms.Metro.MetroRadioButton();
            this.spinButtonScoreCombine = new Zaldaren.Windows.Forms.Metro.MetroNumericUpDown();
            this.labelPassingScoreCombine = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.labelPctCombine = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.panelTop.SuspendLayout();
            this.panelMain.SuspendLayout();
            this.panelMainQuestions.SuspendLayout();
            this.panelMainResults.SuspendLayout();
            this.panelBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinButtonScore)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinButtonTime)).BeginInit();
            this.panelBottomResultOfResults.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinButtonScoreCombine)).BeginInit();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            resources.ApplyResources(this.panelTop, "panelTop");
            this.panelTop.Controls.Add(this.comboBoxResultsFor);
            this.panelTop.Controls.Add(this.labelResults);
            this.panelTop.Name = "panelTop";
            // 
            // comboBoxResultsFor
            // 
            resources.ApplyResources(this.comboBoxResultsFor, "comboBoxResultsFor");
            this.comboBoxResultsFor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxResultsFor.FormattingEnabled = true;
            this.comboBoxResultsFor.Name = "comboBoxResultsFor";
            // 
            // labelResults
            // 
            resources.ApplyResources(this.labelResults, "labelResults");
            this.labelResults.Name = "labelResults";
            // 
            // panelMain
            // 
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.Controls.Add(this.panelMainQuestions);
            this.panelMain.Controls.Add(this.panelMainResults);
            this.panelMain.Name = "panelMain";
            // 
            // panelMainQuestions
            // 
            resources.ApplyResources(this.panelMainQuestions, "panelMainQuestions");
            this.panelMainQuestions.Controls.Add(this.gridListQuestions);
            this.panelMainQuestions.Name = "panelMainQuestions";
            // 
            // gridListQuestions
            // 
            resources.ApplyResources(this.gridListQuestions, "gridListQuestions");
            this.gridListQuestions.AllowBigThumbnail = false;
            this.gridListQuestions.AllowControlMultiSelect = false;
            this.gridListQuestions.AllowDragDrop = true;
            this.gridListQuestions.AllowDrop = true;
            this.gridListQuestions.AllowHeaderSelection = true;
            this.gridListQuestions.AllowMultiSelect = true;
            this.gridListQuestions.AllowNullSelection = true;
            this.gridListQuestions.CausesValidation = false;
            this.gridListQuestions.CheckCheckBoxOnClick = false;
            this.gridListQuestions.Columns = null;
            this.gridListQuestions.DisplayCountMode = Zaldaren.Windows.Forms.GridListDisplayCount.Unlimited;
            this.gridListQuestions.EditableGroupHeaders = true;
            this.gridListQuestions.FixedRowCount = 0;
            this.gridListQuestions.Group = null;
            this.gridListQuestions.GroupHeaderHeight = 35;
            this.gridListQuestions.HeaderHeight = 23;
            this.gridListQuestions.InMouseDown = false;
            this.gridListQuestions.InMouseUp = false;
            this.gridListQuestions.LastGroupLocked = false;
            this.gridListQuestions.LockedLastGroupCheckText = "Display Quiz Results";
            this.gridListQuestions.Name = "gridListQuestions";
            this.gridListQuestions.NumberingStyle = Zaldaren.Windows.Forms.GridListNumberingStyle.None;
            this.gridListQuestions.NumberingWidth = 30;
            this.gridListQuestions.OverrideUndoRedo = false;
            this.gridListQuestions.Project = null;
            this.gridListQuestions.RowHeight = 23;
            this.gridListQuestions.SelectChildrenWithGroupHeader = false;
            this.gridListQuestions.SelectedGroup = null;
            this.gridListQuestions.SelectedItem = null;
            this.gridListQuestions.SelectedRow = null;
            this.gridListQuestions.ShowGroupIncludeCombo = false;
            this.gridListQuestions.ShowGroupIncludeOption = false;
            this.gridListQuestions.ShowHeader = true;
            this.gridListQuestions.ShowItemLinks = true;
            this.gridListQuestions.ShowScrollbar = true;
            this.gridListQuestions.SmallListMode = false;
            this.gridListQuestions.SuspendUpdates = false;
            this.gridListQuestions.TextHostProvider = null;
            this.gridListQuestions.UseFixedRowCount = false;
            // 
            // panelMainResults
            // 
            resources.ApplyResources(this.panelMainResults, "panelMainResults");
            this.panelMainResults.Controls.Add(this.gridListResults);
            this.panelMainResults.Name = "panelMainResults";
            // 
            // gridListResults
            // 
            resources.ApplyResources(this.gridListResults, "gridListResults");
            this.gridListResults.AllowBigThumbnail = false;
            this.gridListResults.AllowControlMultiSelect = false;
            this.gridListResults.AllowDragDrop = true;
            this.gridListResults.AllowDrop = true;
            this.gridListResults.AllowHeaderSelection = true;
            this.gridListResults.AllowMultiSelect = true;
            this.gridListResults.AllowNullSelection = true;
            this.gridListResults.CausesValidation = false;
            this.gridListResults.CheckCheckBoxOnClick = false;
            this.gridListResults.Columns = null;
            this.gridListResults.DisplayCountMode = Zaldaren.Windows.Forms.GridListDisplayCount.Unlimited;
            this.gridListResults.EditableGroupHeaders = true;
            this.gridListResults.FixedRowCount = 0;
            this.gridListResults.Group = null;
            this.gridListResults.GroupHeaderHeight = 35;
            this.gridListResults.HeaderHeight = 23;
            this.gridListResults.InMouseDown = false;
            this.gridListResults.InMouseUp = false;
            this.gridListResults.LastGroupLocked = false;
            this.gridListResults.LockedLastGroupCheckText = "Display Quiz Results";
            this.gridListResults.Name = "gridListResults";
            this.gridListResults.NumberingStyle = Zaldaren.Windows.Forms.GridListNumberingStyle.None;
            this.gridListResults.NumberingWidth = 30;
            this.gridListResults.OverrideUndoRedo = false;
            this.gridListResults.Project = null;
            this.gridListResults.RowHeight = 23;
            this.gridListResults.SelectChildrenWithGroupHeader = false;
            this.gridListResults.SelectedGroup = null;
            this.gridListResults.SelectedItem = null;
            this.gridListResults.SelectedRow = null;
            this.gridListResults.ShowGroupIncludeCombo = false;
            this.gridListResults.ShowGroupIncludeOption = false;
            this.gridListResults.ShowHeader = true;
            this.gridListResults.ShowItemLinks = true;
            this.gridListResults.ShowScrollbar = true;
            this.gridListResults.SmallListMode = false;
            this.gridListResults.SuspendUpdates = false;
            this.gridListResults.TextHostProvider = null;
            this.gridListResults.UseFixedRowCount = false;
            // 
            // panelBottom
            // 
            resources.ApplyResources(this.panelBottom, "panelBottom");
            this.panelBottom.Controls.Add(this.labelTimerFormat);
            this.panelBottom.Controls.Add(this.comboBoxTimerFormat);
            this.panelBottom.Controls.Add(this.comboBoxTimer);
            this.panelBottom.Controls.Add(this.labelStartTimer);
            this.panelBottom.Controls.Add(this.labelPct);
            this.panelBottom.Controls.Add(this.spinButtonScore);
            this.panelBottom.Controls.Add(this.spinButtonTime);
            this.panelBottom.Controls.Add(this.checkBoxEndQuiz);
            this.panelBottom.Controls.Add(this.labelMinutes);
            this.panelBottom.Controls.Add(this.labelPassingScore);
            this.panelBottom.Name = "panelBottom";
            // 
            // labelTimerFormat
            // 
            resources.ApplyResources(this.labelTimerFormat, "labelTimerFormat");
            this.labelTimerFormat.Name = "labelTimerFormat";
            // 
            // comboBoxTimerFormat
            // 
            resources.ApplyResources(this.comboBoxTimerFormat, "comboBoxTimerFormat");
            this.comboBoxTimerFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTimerFormat.FormattingEnabled = true;
            this.comboBoxTimerFormat.Name = "comboBoxTimerFormat";
            // 
            // comboBoxTimer
            // 
            resources.ApplyResources(this.comboBoxTimer, "comboBoxTimer");
            this.comboBoxTimer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTimer.FormattingEnabled = true;
            this.comboBoxTimer.Name = "comboBoxTimer";
            // 
            // labelStartTimer
            // 
            resources.ApplyResources(this.labelStartTimer, "labelStartTimer");
            this.labelStartTimer.Name = "labelStartTimer";
            // 
            // labelPct
            // 
            resources.ApplyResources(this.labelPct, "labelPct");
            this.labelPct.Name = "labelPct";
            // 
            // spinButtonScore
            // 
            resources.ApplyResources(this.spinButtonScore, "spinButtonScore");
            this.spinButtonScore.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(234)))), ((int)(((byte)(236)))));
            this.spinButtonScore.Increment = 1D;
            this.spinButtonScore.Indeterminate = false;
            this.spinButtonScore.Maximum = 100D;
            this.spinButtonScore.Minimum = 0D;
            this.spinButtonScore.Name = "spinButtonScore";
            this.spinButtonScore.Value = 0D;
            this.spinButtonScore.ValueAsFloat = 0F;
            // 
            // spinButtonTime
            // 
            resources.ApplyResources(this.spinButtonTime, "spinButtonTime");
            this.spinButtonTime.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(234)))), ((int)(((byte)(236)))));
            this.spinButtonTime.Increment = 1D;
            this.spinButtonTime.Indeterminate = false;
            this.spinButtonTime.Maximum = 300D;
            this.spinButtonTime.Minimum = 0D;
            this.spinButtonTime.Name = "spinButtonTime";
            this.spinButtonTime.Value = 0D;
            this.spinButtonTime.ValueAsFloat = 0F;
            // 
            // checkBoxEndQuiz
            // 
            resources.ApplyResources(this.checkBoxEndQuiz, "checkBoxEndQuiz");
            this.checkBoxEndQuiz.Name = "checkBoxEndQuiz";
            this.checkBoxEndQuiz.WordWrap = false;
            // 
            // labelMinutes
            // 
            resources.ApplyResources(this.labelMinutes, "labelMinutes");
            this.labelMinutes.Name = "labelMinutes";
            // 
            // labelPassingScore
            // 
            resources.ApplyResources(this.labelPassingScore, "labelPassingScore");
            this.labelPassingScore.Name = "labelPassingScore";
            // 
            // panelBottomResultOfResults
            // 
            resources.ApplyResources(this.panelBottomResultOfResults, "panelBottomResultOfResults");
            this.panelBottomResultOfResults.Controls.Add(this.radioButtonCombinePoints);
            this.panelBottomResultOfResults.Controls.Add(this.radioButtonPassEach);
            this.panelBottomResultOfResults.Controls.Add(this.spinButtonScoreCombine);
            this.panelBottomResultOfResults.Controls.Add(this.labelPassingScoreCombine);
            this.panelBottomResultOfResults.Controls.Add(this.labelPctCombine);
            this.panelBottomResultOfResults.Name = "panelBottomResultOfResults";
            // 
            // radioButtonCombinePoints
            // 
            resources.ApplyResources(this.radioButtonCombinePoints, "radioButtonCombinePoints");
            this.radioButtonCombinePoints.Name = "radioButtonCombinePoints";
            this.radioButtonCombinePoints.TabStop = true;
            // 
            // radioButtonPassEach
            // 
            resources.ApplyResources(this.radioButtonPassEach, "radioButtonPassEach");
            this.radioButtonPassEach.Name = "radioButtonPassEach";
            this.radioButtonPassEach.TabStop = true;
            // 
            // spinButtonScoreCombine
            // 
            resources.ApplyResources(this.spinButtonScoreCombine, "spinButtonScoreCombine");
            this.spinButtonScoreCombine.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(234)))), ((int)(((byte)(236)))));
            this.spinButtonScoreCombine.Increment = 1D;
            this.spinButtonScoreCombine.Indeterminate = false;
            this.spinButtonScoreCombine.Maximum = 100D;
            this.spinButtonScoreCombine.Minimum = 0D;
            this.spinButtonScoreCombine.Name = "spinButtonScoreCombine";
            this.spinButtonScoreCombine.Value = 0D;
            this.spinButtonScoreCombine.ValueAsFloat = 0F;
            // 
            // labelPassingScoreCombine
            // 
            resources.ApplyResources(this.labelPassingScoreCombine, "labelPassingScoreCombine");
            this.labelPassingScoreCombine.Name = "labelPassingScoreCombine";
            // 
            // labelPctCombine
            // 
            resources.ApplyResources(this.labelPctCombine, "labelPctCombine");
            this.labelPctCombine.Name = "labelPctCombine";
            // 
            // ResultPropertiesDesignControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.panelBottomResultOfResults);
            this.Name = "ResultPropertiesDesignControl";
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.panelMain.ResumeLayout(false);
            this.panelMainQuestions.ResumeLayout(false);
            this.panelMainResults.ResumeLayout(false);
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinButtonScore)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinButtonTime)).EndInit();
            this.panelBottomResultOfResults.ResumeLayout(false);
            this.panelBottomResultOfResults.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinButtonScoreCombine)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// These fields are created and laid out in InitializeComponent.
        /// </summary>
        private PanelEx panelTop;
        private MetroLabel labelResults;
        private MetroComboBox comboBoxResultsFor;
        private PanelEx panelMain;
        private PanelEx panelMainQuestions;
        private GridList gridListQuestions;
        private PanelEx panelMainResults;
        private GridList gridListResults;
        private PanelEx panelBottom;
        private MetroLabel labelStartTimer;
        private MetroComboBox comboBoxTimer;
        private MetroLabel labelPct;
        private MetroNumericUpDown spinButtonScore;
        private MetroNumericUpDown spinButtonTime;
        private MetroCheckBox checkBoxEndQuiz;
        private MetroLabel labelMinutes;
        private MetroLabel labelPassingScore;
        private MetroLabel labelTimerFormat;
        private MetroComboBox comboBoxTimerFormat;
        /// <summary>
        /// Panel holding the results-slides options, shown instead of panelBottom when index 1 is
        /// selected.
        /// </summary>
        private PanelEx panelBottomResultOfResults;
        private MetroRadioButton radioButtonCombinePoints;
        private MetroRadioButton radioButtonPassEach;
        private MetroNumericUpDown spinButtonScoreCombine;
        private MetroLabel labelPassingScoreCombine;
        private MetroLabel labelPctCombine;
    }
}
