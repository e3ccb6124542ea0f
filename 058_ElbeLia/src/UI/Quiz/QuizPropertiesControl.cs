/*
 * Edits one quiz's properties: a name box, a timed checkbox with a minutes spinner, a
 * passing-score spinner, and a grid listing the project's scenes and slides for the quiz. LoadQuiz
 * copies the quiz fields into the controls and builds the grid's translator, while SaveQuiz
 * records a history entry on the quiz and writes the control values back. LoadQuiz must be called
 * before SaveQuiz, because SaveQuiz uses the quiz and translator that LoadQuiz stores. The
 * constructor's setup runs only outside design mode, and OnLoad focuses the name box, choosing its
 * selection from newui.
 */
using CaptureResources = ElbeLia.Properties.CaptureResources;
using MessagePack;
using Zaldaren.Design.Publish;
using ElbeLia.Properties;
using ElbeLia.UI.Interaction.FormView;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Drawing.Text;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ElbeLia.UI.Quiz
{
    /// <summary>
    /// Summary description for QuizPropertiesControl.
    /// </summary>
    public class QuizPropertiesControl : BaseUserControl
    {
        #region constructor/dispose
        public QuizPropertiesControl()
        {
            InitializeComponent();

            // In design mode none of this runs, so the designer shows the control with only the
            // InitializeComponent settings.
            if (!Zaldaren.Configuration.IDE.DesignMode)
            {
                this.checkBoxEndQuiz.CheckedChanged += checkBoxEndQuiz_CheckedChanged;
                // Applies the checkbox's initial state once, since the handler fires only on later
                // changes.
                this.UpdateEnabledUI();

                this.textBoxName.TextChanged += textBoxName_TextChanged;

                // Zero decimal places keep both spinners on whole numbers, matching the int casts
                // in PassingScore and TimeLimit.
                this.spinButtonScore.DecimalPlaces = 0;
                this.spinButtonTime.DecimalPlaces = 0;

                this.UpdateVariablesLabel();
                // Runs after InitializeComponent, so its settings replace the designer's
                // drag-drop, editable group headers and 23-pixel row height.
                InitGridList();
            }
        }
        #endregion

        #region grid
        /// <summary>
        /// Translator built by LoadGridList and set as the grid's Project; SaveGridList walks its
        /// groups, so it stays null until a quiz is loaded.
        /// </summary>
        GridListStoryTranslator qt;

        private void InitGridList()
        {
            this.gridList.AllowDragDrop = false;
            this.gridList.EditableGroupHeaders = false;
            this.gridList.RowHeight = 51;
            this.gridList.Appearance.AlternateRowColors = false;
            this.gridList.Appearance.ItemFont = Fonts.CreateDefaultFont(this.gridList.Appearance.ItemFont.Name, 8, FontStyle.Regular, 1);

            // Three columns: question text with a 65x40 bordered custom image (auto width,
            // starting at 100), an include-in-quiz checkbox, and an action cell; the last two are
            // fixed at 120 pixels.
            GridListColumn col1 = new GridListColumn(Properties.CaptureResources.Resources.Question, "questionText", GridListItemDisplayType.Custom, 100, GridListColumnWidthType.Auto);
            col1.CustomImageSize = new Size(65, 40);
            col1.DrawImageBorder = true;

            var w = 120;

            GridListColumn col2 = new GridListColumn(Properties.CaptureResources.Resources.IncludeInQuiz, "questionIncludeInQuiz",
                GridListItemDisplayType.Checkbox, w, GridListColumnWidthType.Fixed);

            GridListColumn col3 = new GridListColumn(Properties.CaptureResources.Resources.Action, "questionAction",
                GridListItemDisplayType.Custom, w, GridListColumnWidthType.Fixed);

            this.gridList.Columns = new GridListColumn[3] { col1, col2, col3 };
        }

        private void LoadGridList()
        {
            // Each load builds a new translator from the current project's scenes and this quiz,
            // replacing any earlier one.
            qt = new GridListStoryQuizzingTranslator(StoryFile.CurrentProject.Scenes, this.quiz);
            this.gridList.Project = qt;
        }

        private void SaveGridList()
        {
            // The typed foreach casts every group and item, so an element of another type throws
            // InvalidCastException.
            foreach (GridListSceneQuizzingTranslator group in qt.GridListGroups)
            {
                foreach (GridListSlideQuizzingTranslator item in group.GridListItems)
                {
                    string guid = item.Slide.Guid.ToString();
                }
            }
        }

        #endregion

        // Field

        IQuiz quiz;
        /// <summary>
        /// Set through the dialog's ShowNewUI before the control loads; OnLoad reads it to choose
        /// between selecting the whole name and placing the caret at its end.
        /// </summary>
        public bool newui = false;

        // event handlers

        void checkBoxEndQuiz_CheckedChanged(object sender, System.EventArgs e)
        {
            this.UpdateEnabledUI();
        }

        private void UpdateEnabledUI()
        {
            // The minutes spinner and its label are enabled exactly when the quiz is marked timed.
            this.spinButtonTime.Enabled = this.labelMinutes.Enabled = this.checkBoxEndQuiz.Checked;
        }

        // Properties

        private bool Timed
        {
            get { return this.checkBoxEndQuiz.Checked; }
            set { this.checkBoxEndQuiz.Checked = value; }
        }

        private string QuizName
        {
            get { return this.textBoxName.Text; }
            set { this.textBoxName.Text = value; }
        }

        /// <summary>
        /// The designer limits this spinner, like the minutes one, to 0 through 100, and the getter
        /// casts its value to int.
        /// </summary>
        private int PassingScore
        {
            get { return (int)this.spinButtonScore.Value; }
            set { this.spinButtonScore.Value = value; }
        }

        private int TimeLimit
        {
            get { return (int)this.spinButtonTime.Value; }
            set { this.spinButtonTime.Value = value; }
        }

        // methods

        public void LoadQuiz(IQuiz quiz)
        {
            this.quiz = quiz;

            Timed = quiz.Timed;

            QuizName = quiz.Name;
            PassingScore = quiz.PassingScore;
            // TotalMinutes is cast to int, which drops the fraction: a 90-second limit gives 1.5
            // and shows as 1, and saving then writes back 1 minute.
            TimeLimit = (int)quiz.TimeLimit.TotalMinutes;

            LoadGridList();
        }

        /// <summary>
        /// Saves quiz
        /// </summary>
        public void SaveQuiz()
        {
            // The history entry is added before any quiz field changes; this throws
            // NullReferenceException if LoadQuiz has not run, since quiz is still null.
            this.quiz.AddHistory(CaptureResources.Resources.QuizProperties);

            this.quiz.Timed = Timed;
            this.quiz.Name = QuizName;
            this.quiz.PassingScore = PassingScore;
            this.quiz.TimeLimit = TimeSpan.FromMinutes(TimeLimit);

            this.SaveGridList();
        }

        private void UpdateVariablesLabel()
        {
        }

        private void textBoxName_TextChanged(object sender, System.EventArgs e)
        {
            this.UpdateVariablesLabel();
        }

        /// <summary>
        /// Makes sure the textbox gets focus and all text is selected
        /// so the user can just start typing a new name.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);

            // Setting ActiveControl and calling Focus puts the caret in the name box as soon as
            // the control appears.
            this.ActiveControl = this.textBoxName;
            this.textBoxName.Focus();

            if (newui)
            {
                this.textBoxName.SelectionStart = 0;
                this.textBoxName.SelectionLength = this.textBoxName.Text.Length;
            }
            else
            {
                // Existing quizzes keep their name unselected, with the caret after its last
                // character.
                this.textBoxName.SelectionStart = this.textBoxName.Text.Length;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuizPropertiesControl));
            this.panelBottom = new Zaldaren.Windows.Forms.PanelEx();
            this.labelPct = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.spinButtonScore = new Zaldaren.Windows.Forms.Metro.MetroNumericUpDown();
            this.spinButtonTime = new Zaldaren.Windows.Forms.Metro.MetroNumericUpDown();
            this.checkBoxEndQuiz = new Zaldaren.Windows.Forms.Metro.MetroCheckBox();
            this.labelMinutes = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.labelPassingScore = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.textBoxName = new Zaldaren.Windows.Forms.Metro.MetroTextBox();
            this.labelName = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.panelMain = new Zaldaren.Windows.Forms.PanelEx();
            this.gridList = new Zaldaren.Windows.Forms.GridList();
            this.panelTop = new Zaldaren.Windows.Forms.PanelEx();
            this.panelBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinButtonScore)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinButtonTime)).BeginInit();
            this.panelMain.SuspendLayout();
            this.panelTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelBottom
            // 
            resources.ApplyResources(this.panelBottom, "panelBottom");
            this.panelBottom.Controls.Add(this.labelPct);
            this.panelBottom.Controls.Add(this.spinButtonScore);
            this.panelBottom.Controls.Add(this.spinButtonTime);
            this.panelBottom.Controls.Add(this.checkBoxEndQuiz);
            this.panelBottom.Controls.Add(this.labelMinutes);
            this.panelBottom.Controls.Add(this.labelPassingScore);
            this.panelBottom.Name = "panelBottom";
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
            this.spinButtonTime.Maximum = 100D;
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
            // textBoxName
            // 
            resources.ApplyResources(this.textBoxName, "textBoxName");
            this.textBoxName.Name = "textBoxName";
            // 
            // labelName
            // 
            resources.ApplyResources(this.labelName, "labelName");
            this.labelName.Name = "labelName";
            // 
            // panelMain
            // 
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.Controls.Add(this.gridList);
            this.panelMain.Name = "panelMain";
            // 
            // gridList
            // 
            resources.ApplyResources(this.gridList, "gridList");
            this.gridList.AllowBigThumbnail = false;
            this.gridList.AllowControlMultiSelect = false;
            this.gridList.AllowDragDrop = true;
            this.gridList.AllowDrop = true;
            this.gridList.AllowHeaderSelection = true;
            this.gridList.AllowMultiSelect = true;
            this.gridList.AllowNullSelection = true;
            this.gridList.CausesValidation = false;
            this.gridList.CheckCheckBoxOnClick = false;
            this.gridList.Columns = null;
            this.gridList.DisplayCountMode = Zaldaren.Windows.Forms.GridListDisplayCount.Unlimited;
            this.gridList.EditableGroupHeaders = true;
            this.gridList.FixedRowCount = 0;
            this.gridList.Group = null;
            this.gridList.GroupHeaderHeight = 35;
            this.gridList.HeaderHeight = 23;
            this.gridList.InMouseDown = false;
            this.gridList.InMouseUp = false;
            this.gridList.LastGroupLocked = false;
            this.gridList.LockedLastGroupCheckText = "Display Quiz Results";
            this.gridList.Name = "gridList";
            this.gridList.NumberingStyle = Zaldaren.Windows.Forms.GridListNumberingStyle.None;
            this.gridList.NumberingWidth = 30;
            this.gridList.OverrideUndoRedo = false;
            this.gridList.Project = null;
            this.gridList.RowHeight = 23;
            this.gridList.SelectChildrenWithGroupHeader = false;
            this.gridList.SelectedGroup = null;
            this.gridList.SelectedItem = null;
            this.gridList.SelectedRow = null;
            this.gridList.ShowGroupIncludeCombo = false;
            this.gridList.ShowGroupIncludeOption = false;
            this.gridList.ShowHeader = true;
            this.gridList.ShowItemLinks = true;
            this.gridList.ShowScrollbar = true;
            this.gridList.SmallListMode = false;
            this.gridList.SuspendUpdates = false;
            this.gridList.TextHostProvider = null;
            this.gridList.UseFixedRowCount = false;
            // 
            // panelTop
            // 
            resources.ApplyResources(this.panelTop, "panelTop");
            this.panelTop.Controls.Add(this.labelName);
            this.panelTop.Controls.Add(this.textBoxName);
            this.panelTop.Name = "panelTop";
            // 
            // QuizPropertiesControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.panelBottom);
            this.Name = "QuizPropertiesControl";
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinButtonScore)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinButtonTime)).EndInit();
            this.panelMain.ResumeLayout(false);
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        // Fields
        private IContainer components = null;
        private PanelEx panelBottom;
        private PanelEx panelMain;
        private PanelEx panelTop;
        private MetroLabel labelPct;
        private MetroNumericUpDown spinButtonScore;
        private MetroNumericUpDown spinButtonTime;
        private MetroCheckBox checkBoxEndQuiz;
        private MetroTextBox textBoxName;
        private MetroLabel labelMinutes;
        private MetroLabel labelPassingScore;
        private MetroLabel labelName;
        private GridList gridList;
    }
}
