/*
 * Lets the user move questions between a list of quizzes and a list of unused questions. The
 * quizzes grid is backed by a QuizzesTranslator project of QuizTranslator groups, and the unused
 * grid by one UnusedQuestionTranslator group. The move, delete and selection handlers only change
 * these translators and refresh the grids, and the project is committed only when the dialog
 * closes with OK. After every move or selection change, UpdateEnabledUI recomputes which buttons
 * are usable.
 */
using CaptureResources = ElbeLia.Properties.CaptureResources;
namespace ElbeLia.UI.Quiz
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Zaldaren.Drawing.Text;
    using ElbeLia.Properties;
    using ElbeLia.Quiz;
    using ElbeLia.UI.Interaction.FormView;
    using Zaldaren.Windows.Forms;

    public class QuizManagerDialog : BaseDialogForm
    {
        private IContainer components = null;
        private PanelEx panelMain;
        private PanelEx panelBottom;
        private GridList gridListUnassigned;
        private GridList gridListQuizzes;
        private Zaldaren.Windows.Forms.Metro.MetroToolButton buttonRight;
        private Zaldaren.Windows.Forms.Metro.MetroToolButton buttonLeft;
        private Zaldaren.Windows.Forms.Metro.MetroButton buttonDelete;
        private Zaldaren.Windows.Forms.Metro.MetroButton buttonProperties;
        private Zaldaren.Windows.Forms.Metro.MetroButton buttonAddQuiz;

        /// <summary>
        /// InitializeComponent must run first so that the Init methods can override its designer
        /// values, and each grid's columns are set up before its data is loaded.
        /// </summary>
        public QuizManagerDialog()
        {
            InitializeComponent();
            this.HelpLinkText = CaptureResources.Resources.LearnMoreAboutQuizzes;
            ShowHelpLink = true;

            InitQuizzesGridList();
            LoadQuizzesList();

            InitUnusedGridList();
            LoadUnusedList();
        }

        /// <summary>
        /// Commit runs inside the using block, before disposal; any result other than OK discards
        /// the edits and returns false.
        /// </summary>
        public static bool ShowQuizManagerDialog()
        {
            bool retVal = false;

            using (QuizManagerDialog details = new QuizManagerDialog())
            {
                retVal = (details.ShowDialog() == DialogResult.OK);
                if (retVal)
                {
                    details.Commit();
                }
            }

            return retVal;
        }

        /// <summary>
        /// Pushes the quiz translator's pending changes to the project; it is only reached after
        /// OK.
        /// </summary>
        private void Commit()
        {
            (this.gridListQuizzes.Project as QuizzesTranslator).Commit();
        }

        private void InitUnusedGridList()
        {
            // Overrides the designer's true, so questions move only through the buttons.
            this.gridListUnassigned.AllowDragDrop = false;
            this.gridListUnassigned.SelectedItemChanged += new EventHandler(gridListUnassigned_SelectedItemChanged);

            this.gridListUnassigned.AllowBigThumbnail = true;
            // Overrides the designer's 23 so that rows have room for the 65x40 thumbnail set
            // below.
            this.gridListUnassigned.RowHeight = 51;
            this.gridListUnassigned.Appearance.AlternateRowColors = false;
            this.gridListUnassigned.Appearance.ItemFont = Fonts.CreateDefaultFont(gridListQuizzes.Appearance.ItemFont.Name, 8f, FontStyle.Regular, 1);
            GridListColumn column = new GridListColumn(CaptureResources.Resources.UnusedQuestions, "questionText", GridListItemDisplayType.Text, 100, GridListColumnWidthType.Stretch);
            column.CustomImageSize = new Size(65, 40);
            column.DrawImageBorder = true;
            this.gridListUnassigned.Columns = new GridListColumn[] { column };
        }

        private void LoadUnusedList()
        {
            UnusedQuestionTranslator group = new UnusedQuestionTranslator(ElbeLia.StoryFile.CurrentProject);
            this.gridListUnassigned.Group = group;
        }

        /// <summary>
        /// Selects the first unused question and the last quiz group; when a list is empty, its
        /// selection is left unchanged.
        /// </summary>
        private void SelectDefaultItems()
        {
            Zaldaren.Windows.Forms.GridListItemCollection unassignedItems = this.gridListUnassigned.Items;
            if (unassignedItems.Count > 0)
            {
                this.gridListUnassigned.SelectedItem = unassignedItems[0];
            }

            Zaldaren.Windows.Forms.IGridListGroup[] groups = this.gridListQuizzes.Groups;
            if (groups.Length > 0)
            {
                this.gridListQuizzes.SelectedGroup = groups[groups.Length - 1];
            }
        }

        private void InitQuizzesGridList()
        {
            this.gridListQuizzes.AllowDragDrop = false;
            this.gridListQuizzes.AllowBigThumbnail = true;
            this.gridListQuizzes.SelectedItemChanged += new EventHandler(gridListQuizzes_SelectedItemChanged);
            this.gridListQuizzes.DoubleClick += new EventHandler(this.gridListQuizzes_DoubleClick);

            this.gridListQuizzes.EditableGroupHeaders = false;
            this.gridListQuizzes.RowHeight = 51;
            this.gridListQuizzes.Appearance.AlternateRowColors = false;
            this.gridListQuizzes.Appearance.ItemFont = Fonts.CreateDefaultFont(gridListQuizzes.Appearance.ItemFont.Name, 8f, FontStyle.Regular, 1);
            GridListColumn column = new GridListColumn(CaptureResources.Resources.Quizzes, "questionText", GridListItemDisplayType.Text, 100, GridListColumnWidthType.Stretch);
            column.CustomImageSize = new Size(65, 40);
            column.DrawImageBorder = true;
            this.gridListQuizzes.Columns = new GridListColumn[] { column };
        }

        private void ShowQuizProperties()
        {
        }

        private void UpdateEnabledUI()
        {
            // Adding needs both a target quiz and a selected unused question; the other three
            // buttons depend only on the quizzes grid.
            this.buttonLeft.Enabled = (this.gridListQuizzes.SelectedGroup != null) && (this.gridListUnassigned.SelectedItem != null);
            this.buttonRight.Enabled = (this.gridListQuizzes.SelectedItem != null);
            this.buttonProperties.Enabled = (this.gridListQuizzes.SelectedGroup != null);
            this.buttonDelete.Enabled = this.gridListQuizzes.SelectedGroup != null;
        }

        private void LoadQuizzesList()
        {
            QuizzesTranslator project = new QuizzesTranslator(ElbeLia.StoryFile.CurrentProject);
            this.gridListQuizzes.Project = project;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            SelectDefaultItems();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // Runs each time the dialog becomes visible, so a reshown dialog returns to the
            // default selection.
            if (base.Visible)
            {
                SelectDefaultItems();
            }
        }

        private void gridListUnassigned_SelectedItemChanged(object sender, EventArgs e)
        {
            UpdateEnabledUI();
        }

        private void gridListQuizzes_SelectedItemChanged(object sender, EventArgs e)
        {
            UpdateEnabledUI();
        }

        private void gridListQuizzes_DoubleClick(object sender, EventArgs e)
        {
            this.ShowQuizProperties();
        }

        private void buttonLeft_Click(object sender, EventArgs e)
        {
            // Moves each selected unused question into the selected quiz, skipping entries that
            // are not slide translators. Afterwards the last moved item is selected in the quizzes
            // grid.
            GridListSlideTranslator tempItem = null;

            int oldSelectedUnassignedItemIndex = 0;
            foreach (object selectedItem in this.gridListUnassigned.SelectedItems)
            {
                GridListSlideTranslator item = selectedItem as GridListSlideTranslator;
                if (item != null)
                {
                    QuizTranslator selectedGroup = this.gridListQuizzes.SelectedGroup as QuizTranslator;
                    if (selectedGroup != null)
                    {
                        selectedGroup.AddItem(item);

                        // The index must be read before RemoveItem, because the item is no longer
                        // in the list afterwards.
                        oldSelectedUnassignedItemIndex = this.gridListUnassigned.Items.IndexOf(item);
                        this.gridListUnassigned.Group.RemoveItem(item);
                        tempItem = item;
                    }
                }
            }
            this.gridListQuizzes.UpdateGrid();
            this.gridListUnassigned.UpdateGrid();
            this.gridListQuizzes.SelectedItem = tempItem;

            // Selects the row that moved into the vacated index. For example, moving index 2 of 5
            // selects the former index 3; moving the last item, index 4 of 5, falls back to index
            // 3.
            SelectItem(this.gridListUnassigned, oldSelectedUnassignedItemIndex);
            UpdateEnabledUI();
        }

        private void buttonRight_Click(object sender, EventArgs e)
        {
            // Moves each selected quiz question back to the unused list. The grids are refreshed
            // and selections restored after each item and once more at the end.
            GridListSlideTranslator tempItem = null;
            IGridListGroup group2 = null;
            int oldSelectedQuizItemIndex = 0;
            foreach (object selectedItem in this.gridListQuizzes.SelectedItems)
            {
                GridListSlideTranslator item = selectedItem as GridListSlideTranslator;
                if (item != null)
                {
                    oldSelectedQuizItemIndex = this.gridListQuizzes.Items.IndexOf(item);
                    UnusedQuestionTranslator selectedGroup = this.gridListUnassigned.Group as UnusedQuestionTranslator;
                    if (selectedGroup != null)
                    {
                        selectedGroup.AddItem(item);
                        // The current quiz group is remembered before RemoveItem so that it can be
                        // reselected after the refresh.
                        group2 = this.gridListQuizzes.SelectedGroup;
                        this.gridListQuizzes.SelectedGroup.RemoveItem(item);
                        tempItem = item;
                    }
                }
                this.gridListQuizzes.UpdateGrid();
                this.gridListUnassigned.UpdateGrid();
                this.gridListUnassigned.SelectedItem = tempItem;
                this.gridListQuizzes.SelectedGroup = group2;
                SelectItem(this.gridListQuizzes, oldSelectedQuizItemIndex);
            }
            this.gridListQuizzes.UpdateGrid();
            this.gridListUnassigned.UpdateGrid();
            this.gridListUnassigned.SelectedItem = tempItem;
            UpdateEnabledUI();
        }

        /// <summary>
        /// Tries index, then index minus one, and selects nothing if both are out of range. For
        /// example, an empty list or an index of -1 from a failed IndexOf leaves the selection
        /// unchanged.
        /// </summary>
        private void SelectItem(GridList gl, int index)
        {
            if ((index > -1) && (gl.Items.Count > index))
            {
                gl.SelectedItem = gl.Items[index];
            }
            else
            {
                index--;
                if ((index > -1) && (gl.Items.Count > index))
                {
                    gl.SelectedItem = gl.Items[index];
                }
            }
        }

        private void buttonAddQuiz_Click(object sender, EventArgs e)
        {
        }

        private void buttonProperties_Click(object sender, EventArgs e)
        {
            ShowQuizProperties();
        }

        /// <summary>
        /// Moves every question of the selected quiz back to the unused list before removing the
        /// quiz, so its questions stay available. It does nothing when no quiz group is selected.
        /// </summary>
        private void buttonDelete_Click(object sender, EventArgs e)
        {
            QuizzesTranslator project = this.gridListQuizzes.Project as QuizzesTranslator;
            QuizTranslator selectedGroup = this.gridListQuizzes.SelectedGroup as QuizTranslator;
            if (selectedGroup != null)
            {
                UnusedQuestionTranslator group = this.gridListUnassigned.Group as UnusedQuestionTranslator;
                foreach (GridListSlideTranslator translator3 in selectedGroup.GridListItems)
                {
                    group.AddItem(translator3);
                }
                project.RemoveQuiz(selectedGroup);
                this.gridListQuizzes.UpdateGrid();
                this.gridListUnassigned.UpdateGrid();
                UpdateEnabledUI();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The null-conditional read lets Dispose run even when the grid was never created.
                UnusedQuestionTranslator group = this.gridListUnassigned?.Group as UnusedQuestionTranslator;
                if (group != null)
                {
                    group.Dispose();
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. InitQuizzesGridList and InitUnusedGridList later replace several of
        /// these values, including AllowDragDrop, RowHeight, Columns and, for the quizzes grid,
        /// EditableGroupHeaders. The final SetChildIndex calls order panelMain, panelBottom and the
        /// inherited bottomPanel in the z-order.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuizManagerDialog));
            this.panelMain = new Zaldaren.Windows.Forms.PanelEx();
            this.buttonRight = new Zaldaren.Windows.Forms.Metro.MetroToolButton();
            this.buttonLeft = new Zaldaren.Windows.Forms.Metro.MetroToolButton();
            this.gridListUnassigned = new Zaldaren.Windows.Forms.GridList();
            this.gridListQuizzes = new Zaldaren.Windows.Forms.GridList();
            this.panelBottom = new Zaldaren.Windows.Forms.PanelEx();
            this.buttonDelete = new Zaldaren.Windows.Forms.Metro.MetroButton();
            this.buttonProperties = new Zaldaren.Windows.Forms.Metro.MetroButton();
            this.buttonAddQuiz = new Zaldaren.Windows.Forms.Metro.MetroButton();
            this.bottomPanel.SuspendLayout();
            this.panelMain.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // bottomPanel
            // 
            resources.ApplyResources(this.bottomPanel, "bottomPanel");
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            // 
            // learnMoreLabel
            // 
            resources.ApplyResources(this.learnMoreLabel, "learnMoreLabel");
            // 
            // panelMain
            // 
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.Controls.Add(this.buttonRight);
            this.panelMain.Controls.Add(this.buttonLeft);
            this.panelMain.Controls.Add(this.gridListUnassigned);
            this.panelMain.Controls.Add(this.gridListQuizzes);
            this.panelMain.Name = "panelMain";
            // 
            // buttonRight
            // 
            resources.ApplyResources(this.buttonRight, "buttonRight");
            this.buttonRight.Name = "buttonRight";
            this.buttonRight.Click += new System.EventHandler(this.buttonRight_Click);
            // 
            // buttonLeft
            // 
            resources.ApplyResources(this.buttonLeft, "buttonLeft");
            this.buttonLeft.Name = "buttonLeft";
            this.buttonLeft.Click += new System.EventHandler(this.buttonLeft_Click);
            // 
            // gridListUnassigned
            // 
            resources.ApplyResources(this.gridListUnassigned, "gridListUnassigned");
            this.gridListUnassigned.AllowBigThumbnail = false;
            this.gridListUnassigned.AllowControlMultiSelect = false;
            this.gridListUnassigned.AllowDragDrop = true;
            this.gridListUnassigned.AllowDrop = true;
            this.gridListUnassigned.AllowHeaderSelection = true;
            this.gridListUnassigned.AllowMultiSelect = true;
            this.gridListUnassigned.AllowNullSelection = true;
            this.gridListUnassigned.CausesValidation = false;
            this.gridListUnassigned.CheckCheckBoxOnClick = false;
            this.gridListUnassigned.Columns = null;
            this.gridListUnassigned.DisplayCountMode = Zaldaren.Windows.Forms.GridListDisplayCount.Unlimited;
            this.gridListUnassigned.EditableGroupHeaders = true;
            this.gridListUnassigned.FixedRowCount = 0;
            this.gridListUnassigned.Group = null;
            this.gridListUnassigned.GroupHeaderHeight = 35;
            this.gridListUnassigned.HeaderHeight = 23;
            this.gridListUnassigned.InMouseDown = false;
            this.gridListUnassigned.InMouseUp = false;
            this.gridListUnassigned.LastGroupLocked = false;
            this.gridListUnassigned.LockedLastGroupCheckText = "Display Quiz Results";
            this.gridListUnassigned.Name = "gridListUnassigned";
            this.gridListUnassigned.NumberingStyle = Zaldaren.Windows.Forms.GridListNumberingStyle.None;
            this.gridListUnassigned.NumberingWidth = 30;
            this.gridListUnassigned.OverrideUndoRedo = false;
            this.gridListUnassigned.Project = null;
            this.gridListUnassigned.RowHeight = 23;
            this.gridListUnassigned.SelectChildrenWithGroupHeader = false;
            this.gridListUnassigned.SelectedGroup = null;
            this.gridListUnassigned.SelectedItem = null;
            this.gridListUnassigned.SelectedRow = null;
            this.gridListUnassigned.ShowGroupIncludeCombo = false;
            this.gridListUnassigned.ShowGroupIncludeOption = false;
            this.gridListUnassigned.ShowHeader = true;
            this.gridListUnassigned.ShowItemLinks = true;
            this.gridListUnassigned.ShowScrollbar = true;
            this.gridListUnassigned.SmallListMode = false;
            this.gridListUnassigned.SuspendUpdates = false;
            this.gridListUnassigned.TextHostProvider = null;
            this.gridListUnassigned.UseFixedRowCount = false;
            // 
            // gridListQuizzes
            // 
            resources.ApplyResources(this.gridListQuizzes, "gridListQuizzes");
            this.gridListQuizzes.AllowBigThumbnail = false;
            this.gridListQuizzes.AllowControlMultiSelect = false;
            this.gridListQuizzes.AllowDragDrop = true;
            this.gridListQuizzes.AllowDrop = true;
            this.gridListQuizzes.AllowHeaderSelection = true;
            this.gridListQuizzes.AllowMultiSelect = true;
            this.gridListQuizzes.AllowNullSelection = true;
            this.gridListQuizzes.CausesValidation = false;
            this.gridListQuizzes.CheckCheckBoxOnClick = false;
            this.gridListQuizzes.Columns = null;
            this.gridListQuizzes.DisplayCountMode = Zaldaren.Windows.Forms.GridListDisplayCount.Unlimited;
            this.gridListQuizzes.EditableGroupHeaders = true;
            this.gridListQuizzes.FixedRowCount = 0;
            this.gridListQuizzes.Group = null;
            this.gridListQuizzes.GroupHeaderHeight = 35;
            this.gridListQuizzes.HeaderHeight = 23;
            this.gridListQuizzes.InMouseDown = false;
            this.gridListQuizzes.InMouseUp = false;
            this.gridListQuizzes.LastGroupLocked = false;
            this.gridListQuizzes.LockedLastGroupCheckText = "Display Quiz Results";
            this.gridListQuizzes.Name = "gridListQuizzes";
            this.gridListQuizzes.NumberingStyle = Zaldaren.Windows.Forms.GridListNumberingStyle.None;
            this.gridListQuizzes.NumberingWidth = 30;
            this.gridListQuizzes.OverrideUndoRedo = false;
            this.gridListQuizzes.Project = null;
            this.gridListQuizzes.RowHeight = 23;
            this.gridListQuizzes.SelectChildrenWithGroupHeader = false;
            this.gridListQuizzes.SelectedGroup = null;
            this.gridListQuizzes.SelectedItem = null;
            this.gridListQuizzes.SelectedRow = null;
            this.gridListQuizzes.ShowGroupIncludeCombo = false;
            this.gridListQuizzes.ShowGroupIncludeOption = false;
            this.gridListQuizzes.ShowHeader = true;
            this.gridListQuizzes.ShowItemLinks = true;
            this.gridListQuizzes.ShowScrollbar = true;
            this.gridListQuizzes.SmallListMode = false;
            this.gridListQuizzes.SuspendUpdates = false;
            this.gridListQuizzes.TextHostProvider = null;
            this.gridListQuizzes.UseFixedRowCount = false;
            // 
            // panelBottom
            // 
            resources.ApplyResources(this.panelBottom, "panelBottom");
            this.panelBottom.Controls.Add(this.buttonDelete);
            this.panelBottom.Controls.Add(this.buttonProperties);
            this.panelBottom.Controls.Add(this.buttonAddQuiz);
            this.panelBottom.Name = "panelBottom";
            // 
            // buttonDelete
            // 
            resources.ApplyResources(this.buttonDelete, "buttonDelete");
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // buttonProperties
            // 
            resources.ApplyResources(this.buttonProperties, "buttonProperties");
            this.buttonProperties.Name = "buttonProperties";
            this.buttonProperties.Click += new System.EventHandler(this.buttonProperties_Click);
            // 
            // buttonAddQuiz
            // 
            resources.ApplyResources(this.buttonAddQuiz, "buttonAddQuiz");
            this.buttonAddQuiz.Name = "buttonAddQuiz";
            this.buttonAddQuiz.Click += new System.EventHandler(this.buttonAddQuiz_Click);
            // 
            // QuizManagerDialog
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.panelBottom);
            this.Name = "QuizManagerDialog";
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.Controls.SetChildIndex(this.panelBottom, 0);
            this.Controls.SetChildIndex(this.panelMain, 0);
            this.bottomPanel.ResumeLayout(false);
            this.panelMain.ResumeLayout(false);
            this.panelBottom.ResumeLayout(false);
            this.ResumeLayout(false);

        }

    }
}
