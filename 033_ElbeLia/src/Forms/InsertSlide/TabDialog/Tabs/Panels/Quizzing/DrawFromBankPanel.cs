/*
 * Lets the user pick a question bank, choose how many of its questions to draw and whether to
 * randomize them, and order and link those questions in a grid. When Insert is clicked, it creates
 * a question-bank slide in the current scene from these choices. Changing the bank combo reloads
 * both the include-count combo and the grid, whose group is a translator built from the bank or
 * from a loaded slide. Commit copies the checkbox, the count, the bank id and the translator's
 * rows into the slide. The static instance points to the most recently constructed panel until
 * that panel is disposed.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Collections.Generic;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Drawing.Text;
using ElbeLia.Forms.QuestionBanks;
using ElbeLia.Properties;
using ElbeLia.Quiz;
using ElbeLia.Shared;
using ElbeLia.UI.Interaction.FormView;
using ElbeLia.UI.Quiz;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using SysDrawing = System.Drawing;

namespace ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels.Quizzing
{
    // The insert-slide dialog's own Resources (its images) would hide the program's strings.
    using Resources = ElbeLia.Properties.Resources;

    public sealed class DrawFromBankPanel : BaseTab
    {
        /// <summary>
        /// Wraps one choice in the include-count combo; -1 means every question and is shown as the
        /// localized "All" text, while any other value is shown as its number.
        /// </summary>
        private sealed class IncludeComboItem
        {
            readonly int include;

            public IncludeComboItem(int include)
            {
                this.include = include;
            }

            public int Include
            {
                get { return include; }
            }

            public override string ToString()
            {
                if (include == -1)
                    return Properties.Resources.All;

                return include.ToString();
            }


        }
        /// <summary>
        /// Set at the end of the constructor and cleared in Dispose only when it still refers to
        /// the panel being disposed.
        /// </summary>
        static DrawFromBankPanel instance = null;

        /// <summary>
        /// Both menus stay null when IDE.DesignMode is set, because InitMenus returns before
        /// building them.
        /// </summary>
        CommandContextMenuStrip linkMenu;
        CommandContextMenuStrip moveMenu;
        /// <summary>
        /// Stays null until LoadData runs; while it is null, LoadGridList always builds the grid
        /// from the selected bank.
        /// </summary>
        IQuestionBankSlide slide;

        public DrawFromBankPanel()
            : base()
        {

            InitializeComponent();
            InitGridList();
            InitMenus();
            // This is set before the CheckedChanged handler is attached, so the handler does not
            // run for this initial value.
            checkBoxRandom.Checked = true;
            // The handler is attached before PopulateQBCombo, so the combo selecting its first
            // bank there already fills the include combo and loads the grid.
            comboBoxQuestionBank.SelectedIndexChanged += comboBoxQuestionBank_SelectedIndexChanged;
            PopulateQBCombo();
            PopulateIncludeCombo();
            buttonLock.Click += buttonLock_Click;
            buttonMove.Click += buttonMove_Click;
            linkLabelEdit.Click += linkLabelEdit_Click;
            gridList.DoubleClick += gridList_DoubleClick;
            this.checkBoxRandom.CheckedChanged += checkBoxRandom_CheckedChanged;
            comboBoxQuestionBank.MaxDropDownWidth = 500;
            // With no banks, nothing is selected, so every control except the link label is
            // disabled and the link offers to create a bank.
            UpdateUIForNullQuestionBank();
            instance = this;
        }

        public static DrawFromBankPanel Instance
        {
            get { return DrawFromBankPanel.instance; }
        }

        public GridList GridList
        {
            get { return gridList; }
        }

        void InitMenus()
        {
            if (IDE.DesignMode)
                return;

            linkMenu = new CommandContextMenuStrip()
            {
                Items =
               { 
                   new CommandContextMenuStripItem(Command.GetCommand("QBLinkQuestionAbove")),
                   new CommandContextMenuStripItem(Command.GetCommand("QBLinkQuestionBelow")),
                   new CommandContextMenuStripItem(Command.GetCommand("QBLinkTopGroup")),
                   new CommandContextMenuStripItem(Command.GetCommand("QBLinkBottomGroup")),
                   new CommandContextMenuStripItem(Command.GetCommand("QBRemoveLink")),
               }
            };

            moveMenu = new CommandContextMenuStrip()
            {
                Items =
               { 
                   new CommandContextMenuStripItem(Command.GetCommand("QBMoveQuestionsUp")),
                   new CommandContextMenuStripItem(Command.GetCommand("QBMoveQuestionsDown"))
               }
            };
        }

        public IQuestionBankScene SelectedScene
        {
            get { return comboBoxQuestionBank.SelectedItem as IQuestionBankScene; }
        }

        /// <summary>
        /// Selects the slide's bank, which reloads the grid through the combo handler, then
        /// restores the random flag and count. The final LoadGridList call matters when the bank
        /// was already selected and no change event fired.
        /// </summary>
        void LoadData(IQuestionBankSlide slide)
        {
            this.slide = slide;

            SetDefaultBankId(slide.QuestionBankID, slide.Story.QuizManager);

            checkBoxRandom.Checked = slide.Randomize;
            SetIncludeCountUI(slide.IncludeCount);

            LoadGridList();
        }

        /// <summary>
        /// Matches on Guid; if no bank matches, the current selection is left as it is.
        /// </summary>
        public void SetDefaultBankId(Guid bankGuid, IQuizManager manager)
        {
            foreach (IQuestionBankScene item in manager.QuestionBanks)
            {
                if (item.Guid == bankGuid)
                {
                    comboBoxQuestionBank.SelectedItem = item;
                    return;
                }
            }
        }

        /// <summary>
        /// If no item has this count (for example 7 when the bank has 5 slides), the selection
        /// stays as it was.
        /// </summary>
        void SetIncludeCountUI(int count)
        {
            foreach (IncludeComboItem item in comboBoxInclude.Items)
            {
                if (item.Include == count)
                {
                    comboBoxInclude.SelectedItem = item;
                    return;
                }
            }
        }

        /// <summary>
        /// Writes nothing unless the grid holds a QuestionBankSlideTranslator. The bank id and
        /// question list are replaced only when a bank is selected. The question list is cleared
        /// and rebuilt in the grid's current row order, copying each row's link, exclusion and
        /// shuffle flags.
        /// </summary>
        void Commit(IQuestionBankSlide slide)
        {
            QuestionBankSlideTranslator translator = gridList.Group as QuestionBankSlideTranslator;

            if (translator != null)
            {
                slide.Randomize = checkBoxRandom.Checked;
                slide.IncludeCount = (comboBoxInclude.SelectedItem as IncludeComboItem).Include;

                IQuestionBankScene scene = this.SelectedScene;
                if (scene != null)
                {
                    slide.QuestionBankID = scene.Guid;

                    IQuestionBankSlideQuestions questions = slide.GetQuestions();
                    questions.Clear();

                    foreach (QuestionBankSlideQuestionTranslator item in translator.Items)
                    {
                        QuestionBankSlideQuestion question = new QuestionBankSlideQuestion(item.Slide);
                        question.Link = item.Link;
                        question.ExcludeFromDraw = item.ExcludeFromDraw;
                        question.IncludeInShuffle = item.IncludeInShuffle;
                        questions.Add(question);
                    }

                    slide.MakeDirty();
                }
            }

        }

        /// <summary>
        /// Keeps the previous selection if that bank is still listed and otherwise selects the
        /// first bank. An empty bank list leaves nothing selected. Skipped when IDE.DesignMode is
        /// set.
        /// </summary>
        void PopulateQBCombo()
        {
            if (IDE.DesignMode)
                return;

            object selItem = comboBoxQuestionBank.SelectedItem;

            comboBoxQuestionBank.SuspendLayout();

            try
            {

                comboBoxQuestionBank.Items.Clear();
                foreach (var quesitonBank in StoryFile.CurrentFile.Story.QuizManager.QuestionBanks)
                {
                    comboBoxQuestionBank.Items.Add(quesitonBank);
                }

                if (selItem != null && comboBoxQuestionBank.Items.Contains(selItem))
                {
                    comboBoxQuestionBank.SelectedItem = selItem;
                }
                else if (comboBoxQuestionBank.Items.Count > 0)
                {
                    comboBoxQuestionBank.SelectedIndex = 0;
                }
            }
            finally
            {
                comboBoxQuestionBank.ResumeLayout();
            }
        }

        /// <summary>
        /// Always resets the selection to index 0 ("All"). For a bank with 3 slides the items are
        /// All, 1, 2, 3; with no bank selected, only All is listed.
        /// </summary>
        void PopulateIncludeCombo()
        {
            comboBoxInclude.SuspendLayout();

            try
            {
                comboBoxInclude.Items.Clear();
                comboBoxInclude.Items.Add(new IncludeComboItem(-1));

                IQuestionBankScene scene = comboBoxQuestionBank.SelectedItem as IQuestionBankScene;
                if (scene != null)
                {
                    for (int i = 0; i < scene.Slides.Count; i++)
                    {
                        comboBoxInclude.Items.Add(new IncludeComboItem(i + 1));
                    }
                }

                comboBoxInclude.SelectedIndex = 0;
            }
            finally
            {
                comboBoxInclude.ResumeLayout();
            }
        }

        /// <summary>
        /// Wider shuffle column for cultures whose header text is longer (German, Spanish); 130
        /// otherwise.
        /// </summary>
        int IncludeInShuffleColumWidth
        {
            get
            {
                switch (Workspace.ZaldarenCulture)
                {
                    case ZaldarenCultureCode.German: //DE_DE
                    case ZaldarenCultureCode.Spanish: //ES_ES
                        return 180;
                    default:
                        return 130;
                }
            }
        }
        void InitGridList()
        {
            gridList.ItemsMoved += gridList_ItemsMoved;
            // Overrides the designer's row height of 23 so that the 65×40 thumbnail in the
            // question column fits.
            gridList.RowHeight = 51;
            gridList.Appearance.AlternateRowColors = false;
            gridList.Appearance.ItemFont = Fonts.CreateDefaultFont(gridList.Appearance.ItemFont.Name, 8);

            GridListColumn topicColumn = new GridListColumn(Resources.GridListColumnQuestion, "questionText", GridListItemDisplayType.Text, 100, GridListColumnWidthType.Auto)
            {
                CustomImageSize = new SysDrawing.Size(65, 40),
                DrawImageBorder = true
            };

            // The shuffle column is an image-button column bound to the translator's
            // include-in-shuffle data, with a fixed width that depends on the culture.
            GridListColumn includeInShuffleColumn = new GridListColumn(Resources.GridListColumnIncludeInShuffle, QuestionBankSlideQuestionTranslator.dataIDIncludeInShuffle, GridListItemDisplayType.ImageButton, IncludeInShuffleColumWidth, GridListColumnWidthType.Fixed);

            gridList.NumberingStyle = GridListNumberingStyle.Numeric;
            gridList.Columns = new GridListColumn[] { topicColumn, includeInShuffleColumn };
         }

        /// <summary>
        /// When the loaded slide already draws from the selected bank, the translator is built from
        /// the slide so its saved order and links reappear. Otherwise it is built fresh from the
        /// bank scene. With no bank selected, the grid keeps its previous group.
        /// </summary>
        void LoadGridList()
        {
            IQuestionBankScene scene = comboBoxQuestionBank.SelectedItem as IQuestionBankScene;
            if (scene != null)
            {
                if (this.slide != null && scene.Guid == slide.QuestionBankID)
                {
                    QuestionBankSlideTranslator translator = new QuestionBankSlideTranslator(slide);
                    gridList.Group = translator;
                }
                else
                {
                    QuestionBankSlideTranslator translator = new QuestionBankSlideTranslator(scene);

                    gridList.Group = translator;
                }
            }
        }

        /// <summary>
        /// Enables or disables all of the bank-related controls together. The link label itself
        /// stays enabled and switches between "create" and "edit" text.
        /// </summary>
        void UpdateUIForNullQuestionBank()
        {
            bool isEnabled = true;

            if (comboBoxQuestionBank.SelectedItem == null)
            {
                isEnabled = false;
                linkLabelEdit.Text = Resources.CreateAQuestionBank;
            }
            else
            {
                linkLabelEdit.Text = Resources.EditQuestionBank;
            }

            labelQuestionBank.Enabled = isEnabled;
            this.comboBoxQuestionBank.Enabled = isEnabled;
            this.checkBoxRandom.Enabled = isEnabled;
            this.labelInclude.Enabled = isEnabled;
            this.comboBoxInclude.Enabled = isEnabled;
            this.labelQuestions.Enabled = isEnabled;
            this.buttonLock.Enabled = isEnabled;
            this.buttonMove.Enabled = isEnabled;
            this.gridList.Enabled = isEnabled;
        }

        /// <summary>
        /// The lock button, the include-count controls and the questions label follow the random
        /// checkbox; the move button and the grid are left unchanged.
        /// </summary>
        void UpdateEnabledUI()
        {
            bool isEnabled = checkBoxRandom.Checked;

            buttonLock.Enabled = isEnabled;
            this.comboBoxInclude.Enabled = isEnabled;
            this.labelInclude.Enabled = isEnabled;
            this.labelQuestions.Enabled = isEnabled;
        }
        #region - Events -

        /// <summary>
        /// The include combo must be refilled before the grid reloads; the edit link is usable only
        /// while a bank is selected.
        /// </summary>
        void comboBoxQuestionBank_SelectedIndexChanged(object sender, EventArgs e)
        {
            PopulateIncludeCombo();
            LoadGridList();
            linkLabelEdit.Enabled = (this.SelectedScene != null);
        }

        private void buttonMove_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.Control context = sender as System.Windows.Forms.Control;
            if (context != null)
            {
                // Opens the menu directly below the button, aligned to its left edge.
                moveMenu.Show(context, new SysDrawing.Point(0, context.Height));
            }
        }

        private void buttonLock_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.Control context = sender as System.Windows.Forms.Control;
            if (context != null)
            {
                linkMenu.Show(context, new SysDrawing.Point(0, context.Height));
            }
        }

        private void gridList_DoubleClick(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// With a bank selected, this opens that bank's page and closes the dialog. Otherwise it
        /// offers the new-bank form and, if that form reports success, refills the combo (selecting
        /// the first bank when none was selected before) and re-enables the controls.
        /// </summary>
        void linkLabelEdit_Click(object sender, EventArgs e)
        {
            IQuestionBankScene scene = this.SelectedScene;
            if (scene != null)
            {
                ProgramState.MainForm.ShowQuestionBanksPage(scene);
                Dialog.Close();
                return;
            }

            // else, ask them to create a question bank
            if (NewQuestionBankForm.ShowNewQuestionBankForm(false))
            {
                PopulateQBCombo();
                UpdateUIForNullQuestionBank();
            }
        }

        void checkBoxRandom_CheckedChanged(object sender, EventArgs e)
        {
            if (gridList.Group != null)
            {
                // Pushes the flag into the grid's current group so the rows redraw for the new
                // mode; with no group yet, only the enabled state changes.
                gridList.Group.Randomize = checkBoxRandom.Checked;
            }
            UpdateEnabledUI();
            gridList.Refresh();
        }

        /// <summary>
        /// Rebuilds the translator's item list in the order reported by the grid, so a later Commit
        /// saves the rows in their new order.
        /// </summary>
        void gridList_ItemsMoved(object sender, GridList.ItemsMovedEventArgs e)
        {
            QuestionBankSlideTranslator translator = gridList.Group as QuestionBankSlideTranslator;
            translator.Items.Clear();

            if (translator != null)
            {
                foreach (GridList.ItemMovedInfo item in e.ItemsMoved)
                {
                    translator.Items.Add(item.Item);
                }
            }
        }



        #endregion - Events -

        public InsertSlidesTabDialog Dialog
        {
            // Null when the panel is not hosted in an InsertSlidesTabDialog.
            get { return this.FindForm() as InsertSlidesTabDialog; }
        }

        /// <summary>
        /// Refuses to insert while the current scene is itself a question bank, or when no bank is
        /// selected. Slide creation and Commit run in one undo grouping, so a single undo reverts
        /// both. The dialog closes only after that grouping has ended.
        /// </summary>
        public void NotifyInsertClicked()
        {
            if (ProgramState.CurrentScene is IQuestionBankScene)
            {
                MessageBoxEx.ShowWarning(Resources.NoDrawFBInQB, System.Windows.Forms.MessageBoxButtons.OK);
                return;
            }

            if (SelectedScene == null)
            {
                MessageBoxEx.ShowWarning(Resources.PleaseSelectQToDrawFrom, System.Windows.Forms.MessageBoxButtons.OK);
                return;
            }

            using (ProjectProvider.CurrentScene.UndoManager.BeginUndoGrouping(Resources.NewSlideFromQB))
            {
                QuestionBankSlide questionBank = new QuestionBankSlide(ProjectProvider.CurrentScene.Slides);
                // For example, a bank named "Unit 1" gives the slide a name from the
                // DrawFromXQuestionBank format string with "Unit 1" filled in.
                questionBank.Name = SelectedScene != null ? string.Format(Resources.DrawFromXQuestionBank, SelectedScene.Name) : Resources.DrawFromQuestionBank;
                ProjectProvider.CurrentScene.Slides.Add(questionBank);

                // Records the new slide in the dialog's creation info so the dialog can see what
                // this insert created.
                Dialog.SlideCreateInfo.CreatedSlides = new List<ISlide>() { questionBank };

                Commit(questionBank);
            }
            Dialog.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            
            // Clears the shared reference only when it still points to this panel, so a newer
            // panel's reference is left in place.
            if (disposing)
            {
                if (instance == this)
                    instance = null;
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private PanelEx panelTop;
        private MetroLinkLabel linkLabelEdit;
        private MetroLabel labelQuestions;
        private MetroLabel labelInclude;
        private MetroLabel labelQuestionBank;
        private MetroComboBox comboBoxInclude;
        private MetroComboBox comboBoxQuestionBank;
        private MetroCheckBox checkBoxRandom;
        private PanelEx panelBottom;
        private MetroButton buttonMove;
        private MetroButton buttonLock;
        private PanelEx panelMain;
        private GridList gridList;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DrawFromBankPanel));
            this.panelTop = new PanelEx();
            this.linkLabelEdit = new MetroLinkLabel();
            this.labelQuestions = new MetroLabel();
            this.comboBoxInclude = new MetroComboBox();
            this.comboBoxQuestionBank = new MetroComboBox();
            this.checkBoxRandom = new MetroCheckBox();
            this.labelQuestionBank = new MetroLabel();
            this.labelInclude = new MetroLabel();
            this.panelBottom = new PanelEx();
            this.buttonMove = new MetroButton();
            this.buttonLock = new MetroButton();
            this.panelMain = new PanelEx();
            this.gridList = new GridList();
            this.panelTop.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.panelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTop
            // 
            resources.ApplyResources(this.panelTop, "panelTop");
            this.panelTop.Controls.Add(this.linkLabelEdit);
            this.panelTop.Controls.Add(this.labelQuestions);
            this.panelTop.Controls.Add(this.comboBoxInclude);
            this.panelTop.Controls.Add(this.comboBoxQuestionBank);
            this.panelTop.Controls.Add(this.checkBoxRandom);
            this.panelTop.Controls.Add(this.labelQuestionBank);
            this.panelTop.Controls.Add(this.labelInclude);
            this.panelTop.Name = "panelTop";
            // 
            // linkLabelEdit
            // 
            resources.ApplyResources(this.linkLabelEdit, "linkLabelEdit");
            this.linkLabelEdit.LabelType = MetroLinkLabelType.Normal;
            this.linkLabelEdit.Name = "linkLabelEdit";
            this.linkLabelEdit.TabStop = true;
            // 
            // labelQuestions
            // 
            resources.ApplyResources(this.labelQuestions, "labelQuestions");
            this.labelQuestions.Name = "labelQuestions";
            // 
            // comboBoxInclude
            // 
            resources.ApplyResources(this.comboBoxInclude, "comboBoxInclude");
            this.comboBoxInclude.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxInclude.FormattingEnabled = true;
            this.comboBoxInclude.Name = "comboBoxInclude";
            // 
            // comboBoxQuestionBank
            // 
            resources.ApplyResources(this.comboBoxQuestionBank, "comboBoxQuestionBank");
            this.comboBoxQuestionBank.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxQuestionBank.FormattingEnabled = true;
            this.comboBoxQuestionBank.Name = "comboBoxQuestionBank";
            // 
            // checkBoxRandom
            // 
            resources.ApplyResources(this.checkBoxRandom, "checkBoxRandom");
            this.checkBoxRandom.Name = "checkBoxRandom";
            this.checkBoxRandom.WordWrap = false;
            // 
            // labelQuestionBank
            // 
            resources.ApplyResources(this.labelQuestionBank, "labelQuestionBank");
            this.labelQuestionBank.Name = "labelQuestionBank";
            // 
            // labelInclude
            // 
            resources.ApplyResources(this.labelInclude, "labelInclude");
            this.labelInclude.Name = "labelInclude";
            // 
            // panelBottom
            // 
            resources.ApplyResources(this.panelBottom, "panelBottom");
            this.panelBottom.Controls.Add(this.buttonMove);
            this.panelBottom.Controls.Add(this.buttonLock);
            this.panelBottom.Name = "panelBottom";
            // 
            // buttonMove
            // 
            resources.ApplyResources(this.buttonMove, "buttonMove");
            this.buttonMove.Cursor = System.Windows.Forms.Cursors.Default;
            this.buttonMove.Name = "buttonMove";
            this.buttonMove.ShowDropArrow = true;
            // 
            // buttonLock
            // 
            resources.ApplyResources(this.buttonLock, "buttonLock");
            this.buttonLock.Name = "buttonLock";
            this.buttonLock.ShowDropArrow = true;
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
            this.gridList.DisplayCountMode = GridListDisplayCount.Unlimited;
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
            this.gridList.NumberingStyle = GridListNumberingStyle.None;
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
            // DrawFromBankPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.panelTop);
            this.Name = "DrawFromBankPanel";
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.panelBottom.ResumeLayout(false);
            this.panelMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion


    }
}
