/*
 * Lets the user pick what to import from an opened file, showing one of three views chosen from
 * the bound data: a thumbnail picker of grouped slides, a single large preview, or a checkbox grid
 * of questions. Bind is called once a file is loaded. It picks the view mode, shows the matching
 * control, hides the others and pre-selects everything. HasSelectedItems and the SelectionChanged
 * event then report the user's choice for whichever view is active, and currentViewMode is the
 * shared state that every selection method branches on. The browse button hands control back to
 * the parent ImportMainPanel to load another file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Design;
using ElbeLia.Import.QuestionFile;
using ElbeLia.Import.QuestionFile.Model;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using ElbeLia.Import.Common;

namespace ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels.Import
{
    [ToolboxItem(false)]
    public class ImportSlideSelectionPanel : UserControl
    {
        /// <summary>
        /// Names the control that Bind shows. SetViewModeForData chooses the mode from the shape of
        /// the bound data.
        /// </summary>
        enum ViewMode { MultiSlides, SingleSlide, GridList }

        /// <summary>
        /// Until Bind runs, every mode check takes the slide-picker branch.
        /// </summary>
        private ViewMode currentViewMode = ViewMode.MultiSlides;
        private ImportFileType fileType;
        /// <summary>
        /// Created once and reused across binds. SelectionChanged subscribes handlers to its
        /// ItemIncludeChanged, so replacing this instance would leave those handlers attached to
        /// the old one.
        /// </summary>
        private readonly ImportedQuestionGridListGroup questionGridListGroup;

        public ImportSlideSelectionPanel(bool isPowerPointImport)
        {
            // InitializeComponent runs first, so the settings below override designer values. For
            // example, gridList AllowDragDrop goes from true to false and RowHeight from 23 to 51.
            InitializeComponent();

            textBoxFilename.ReadOnly = true;

            slidePicker.BackColor = MetroTheme.ColorTable.WindowBottomPanelColor;
            slidePicker.GroupViewPanel.AllowClearAllOnBackgroundSelect = true;
            slidePicker.GroupViewPanel.AllowNoSelection = true;
            slidePicker.GroupViewPanel.SingleClickToSelect = true;
            slidePicker.GroupViewPanel.AllowMultiSelect = true;

            // PowerPoint imports get the extra-large thumbnail size, and other file types keep the
            // picker's default size.
            if (isPowerPointImport)
            {
                slidePicker.GroupViewPanel.ChildSize = ImportChildSize.ExtraLarge;
            }

            // The picker starts in front and the grid behind it. Bind re-orders the controls for
            // the chosen mode.
            slidePicker.BringToFront();

            gridList.NumberingStyle = GridListNumberingStyle.Numeric;
            gridList.EditableGroupHeaders = false;
            gridList.RowHeight = 51;
            gridList.Appearance.AlternateRowColors = false;
            gridList.AllowDragDrop = false;
            gridList.CheckCheckBoxOnClick = true;
            gridList.SendToBack();

            questionGridListGroup = new ImportedQuestionGridListGroup();
        }

        public bool ViewSingleClickToSelect
        {
            set
            {
                if (slidePicker != null)
                {
                    slidePicker.GroupViewPanel.SingleClickToSelect = value;
                }
            }
        }

        /// <summary>
        /// Null when the panel is not hosted directly in an ImportMainPanel.
        /// </summary>
        private ImportMainPanel ImportMainPanel
        {
            get { return Parent as ImportMainPanel; }
        }

        /// <summary>
        /// Walks every group and its children, collecting the Tag of each selected child. Only the
        /// slide picker's data is read, whatever the current view mode.
        /// </summary>
        public List<ISlideBase> SelectedSlides
        {
            get
            {
                var list = new List<ISlideBase>();

                if (slidePicker.GroupViewPanel.ViewData != null && slidePicker.GroupViewPanel.ViewData.Items.Count > 0)
                {
                    foreach (var item in slidePicker.GroupViewPanel.ViewData.Items)
                    {
                        foreach (var childItem in item.Children)
                        {
                            if (childItem.Selected)
                            {
                                // Tag is cast to IBaseLayout and then to ISlideBase, so a tag that
                                // is not such a layout throws InvalidCastException.
                                list.Add((ISlideBase)(IBaseLayout)((ImportViewItem)childItem).Tag);
                            }
                        }
                    }
                }

                return list;
            }
        }

        public bool HasSelectedItems
        {
            get
            {
                // The answer depends on which view Bind made visible. In SingleSlide mode the lone
                // slide counts as selected whenever it has a thumbnail.
                switch (currentViewMode)
                {
                    case ViewMode.MultiSlides:
                        return SlidePickerHasSelectedItems();

                    case ViewMode.GridList:
                        return GridListHasSelectedItems();

                    case ViewMode.SingleSlide:
                        return singleSlidePreview.Image != null;

                    default:
                        return false;
                }
            }
        }

        private bool SlidePickerHasSelectedItems()
        {
            if (slidePicker.GroupViewPanel.ViewData == null)
            {
                return false;
            }

            // True if any group has at least one selected child. A picker with data but no
            // selection returns false.
            return slidePicker.GroupViewPanel.ViewData.Items.Any(item => item.SelectedChildrenCount > 0);
        }

        private bool GridListHasSelectedItems()
        {
            if (gridList.Items == null)
            {
                return false;
            }

            // Every grid item is cast to ImportedQuestion, and a question counts only when its
            // Include flag is set.
            return gridList.Items.Cast<ImportedQuestion>().Any(question => question.Include);
        }

        /// <summary>
        /// One handler is attached to both sources, so it fires for slide-picker selection changes
        /// and for question include toggles regardless of the active view. Remove detaches from
        /// both to mirror add.
        /// </summary>
        public event EventHandler SelectionChanged
        {
            add
            {
                slidePicker.GroupViewPanel.OnSelectionChange += value;
                questionGridListGroup.ItemIncludeChanged += value;
            }
            remove
            {
                slidePicker.GroupViewPanel.OnSelectionChange -= value;
                questionGridListGroup.ItemIncludeChanged -= value;
            }
        }

        /// <summary>
        /// Only the slide picker raises this event, so double-clicks in the question grid are not
        /// reported.
        /// </summary>
        public event EventHandler OnItemDoubleClicked
        {
            add { slidePicker.GroupViewPanel.OnItemDoubleClicked += value; }
            remove { slidePicker.GroupViewPanel.OnItemDoubleClicked -= value; }
        }

        /// <summary>
        /// The order matters. fileType is stored for the browse button, and the mode is decided
        /// before any control is touched. The GridList branch casts projectInfo to
        /// IImportQuestionFileViewData, which holds because SetViewModeForData picks GridList only
        /// for that type.
        /// </summary>
        public void Bind(string filename, ImportFileType importFileType, IImportViewData projectInfo)
        {
            fileType = importFileType;

            SetViewModeForData(projectInfo);

            textBoxFilename.Text = filename;

            if (currentViewMode == ViewMode.GridList)
            {
                slidePicker.Hide();
                singleSlidePreview.Hide();
                labelSlidesTitle.Hide();
                linkLabelSelectAll.Show();
                linkLabelSelectNone.Show();
                gridList.Show();
                gridList.BringToFront();
                // Columns and group are set up before SelectAllItems, so the include toggle
                // reaches the newly loaded questions.
                SetupQuestionGridList((IImportQuestionFileViewData)projectInfo);
                SelectAllItems();
            }
            else if (currentViewMode == ViewMode.SingleSlide)
            {
                gridList.Hide();
                slidePicker.Hide();
                linkLabelSelectAll.Hide();
                linkLabelSelectNone.Hide();
                labelSlidesTitle.Hide();
                // SingleSlide is chosen only for exactly one item with no children, so Items[0]
                // exists here. Its thumbnail also makes HasSelectedItems true.
                singleSlidePreview.Image = projectInfo.Items[0].Thumbnail;
                singleSlidePreview.Show();
                singleSlidePreview.BringToFront();
            }
            else
            {
                gridList.Hide();
                singleSlidePreview.Hide();
                linkLabelSelectAll.Show();
                linkLabelSelectNone.Show();
                labelSlidesTitle.Hide();
                // Assigning ViewData replaces the picker contents. SelectAllItems then marks every
                // slide, so by default all slides are imported.
                slidePicker.GroupViewPanel.ViewData = projectInfo;
                slidePicker.Show();
                slidePicker.BringToFront();
                SelectAllItems();
            }

            OnBind(EventArgs.Empty);
        }

        /// <summary>
        /// Showing the panel again repaints the question grid. The include choices the user made
        /// before the panel was hidden are kept.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // Checks all three conditions so the grid repaints only when the panel and the grid
            // are both showing in GridList mode.
            if (Visible && gridList.Visible && currentViewMode == ViewMode.GridList)
            {
                gridList.Invalidate();
            }
        }

        /// <summary>
        /// The rules are checked in order. Null data falls back to the picker, question data always
        /// gets the grid even with one question, and a single childless item gets the large
        /// preview. Example: one group holding three slides has Items.Count 1 but Children.Count 3,
        /// so it stays MultiSlides.
        /// </summary>
        private void SetViewModeForData(IImportViewData viewData)
        {
            if (viewData == null)
            {
                currentViewMode = ViewMode.MultiSlides;
                return;
            }

            if (viewData is IImportQuestionFileViewData)
            {
                currentViewMode = ViewMode.GridList;
                return;
            }

            if (viewData.Items.Count == 1 && viewData.Items[0].Children.Count == 0)
            {
                currentViewMode = ViewMode.SingleSlide;
                return;
            }

            currentViewMode = ViewMode.MultiSlides;
        }

        private void SetupQuestionGridList(IImportQuestionFileViewData viewData)
        {
            // Column keys bind the cells to question fields. The checkbox and points columns keep
            // fixed widths of 60 and 50, and the question column stretches to fill the rest.
            var includedColumn = new GridListColumn(ElbeLia.Properties.Resources.Import, "questionInclude", GridListItemDisplayType.Checkbox, 60, GridListColumnWidthType.Fixed);
            var questionColumn = new GridListColumn(ElbeLia.Properties.Resources.Question, "questionText", GridListItemDisplayType.Text, 40, GridListColumnWidthType.Stretch) { CustomImageSize = new System.Drawing.Size(65, 40), DrawImageBorder = true };
            var pointsColumn = new GridListColumn(ElbeLia.Properties.Resources.Points, "questionPoints", GridListItemDisplayType.Text, 50, GridListColumnWidthType.Fixed) { CenterText = true };

            gridList.Columns = new[] {includedColumn, questionColumn, pointsColumn};

            // Clearing first keeps a rebind from appending the new file's questions to the
            // previous ones.
            questionGridListGroup.RemoveAllItems();
            questionGridListGroup.AddItemRange(viewData.Questions);

            gridList.Group = questionGridListGroup;
        }

        /// <summary>
        /// Hook that Bind calls last, after the views are set up. The base version does nothing.
        /// </summary>
        protected virtual void OnBind(EventArgs e)
        {
        }

        /// <summary>
        /// In GridList mode this marks every question as included, and otherwise it selects every
        /// slide in the picker.
        /// </summary>
        private void linkLabelSelectAll_Click(object sender, EventArgs e)
        {
            if (currentViewMode == ViewMode.GridList)
            {
                GridListToggleItemSelection(true);
            }
            else
            {
                SlidePickerSelectAllItems();
            }

            if (slidePicker.GroupViewPanel.ViewData != null)
            {
                slidePicker.GroupViewPanel.ViewData.SelectAll();
                slidePicker.Invalidate();
            }
        }

        private void linkLabelSelectNone_Click(object sender, EventArgs e)
        {
            if (currentViewMode == ViewMode.GridList)
            {
                GridListToggleItemSelection(false);
            }
            else
            {
                SlidePickerClearAllItems();
            }
        }

        /// <summary>
        /// Asks the parent to load a new file of the same type as the one bound last.
        /// </summary>
        private void buttonBrowseForFile_Click(object sender, EventArgs e)
        {
            ImportMainPanel.LoadProject(fileType);
        }

        /// <summary>
        /// Bind also calls this, so every newly shown item starts selected. Subclasses can override
        /// it to change that default.
        /// </summary>
        internal protected virtual void SelectAllItems()
        {
            if (currentViewMode == ViewMode.GridList)
            {
                GridListToggleItemSelection(true);
            }
            else
            {
                SlidePickerSelectAllItems();
            }
        }

        private void GridListToggleItemSelection(bool select)
        {
            // Sets Include on every question in the grid to the same value. The wait cursor is
            // disposed when the loop ends or throws.
            using (new WaitCursor())
            {
                foreach (ImportedQuestion question in gridList.Items)
                {
                    question.Include = select;
                }
            }
        }

        private void SlidePickerSelectAllItems()
        {
            if (slidePicker.GroupViewPanel.ViewData != null)
            {
                // SelectAll changes the data, and Invalidate repaints the picker so the new
                // selection shows.
                slidePicker.GroupViewPanel.ViewData.SelectAll();
                slidePicker.Invalidate();
            }
        }

        private void SlidePickerClearAllItems()
        {
            if (slidePicker.GroupViewPanel.ViewData != null)
            {
                slidePicker.GroupViewPanel.ViewData.ClearAll();
                slidePicker.Invalidate();
            }
        }

        public bool AllowMultiSelect
        {
            // The getter reports the setting of the view that is active. The setter writes both
            // controls, so the value survives a later Bind into a different mode.
            get { return currentViewMode == ViewMode.GridList ? gridList.AllowMultiSelect : slidePicker.GroupViewPanel.AllowMultiSelect; }
            set
            {
                slidePicker.GroupViewPanel.AllowMultiSelect = value;
                gridList.AllowMultiSelect = value;
            }
        }

        public bool AllowNoSelection
        {
            // The grid calls the same setting AllowNullSelection.
            get { return currentViewMode == ViewMode.GridList ? gridList.AllowNullSelection : slidePicker.GroupViewPanel.AllowNoSelection; }
            set
            {
                slidePicker.GroupViewPanel.AllowNoSelection = value;
                gridList.AllowNullSelection = value;
            }
        }

        public bool ViewAllowClearAllOnBackgroundSelect
        {
            get { return slidePicker.GroupViewPanel.AllowClearAllOnBackgroundSelect; }
            set { slidePicker.GroupViewPanel.AllowClearAllOnBackgroundSelect = value; }
        }

        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit dispose, not during finalization.
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private IContainer components;

        protected ImportGroupViewControl slidePicker;
        protected SlidePreviewPanel singleSlidePreview;
        protected MetroLabel labelEx1;
        protected MetroTextBox textBoxFilename;
        protected MetroToolButton buttonBrowseForFile;
        protected MetroLinkLabel linkLabelSelectAll;
        protected MetroLinkLabel linkLabelSelectNone;
        protected MetroLabel labelSlidesTitle;
        private GridList gridList;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportSlideSelectionPanel));
            this.labelSlidesTitle = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.slidePicker = new Zaldaren.Windows.Forms.ImportGroupViewControl();
            this.linkLabelSelectNone = new Zaldaren.Windows.Forms.Metro.MetroLinkLabel();
            this.linkLabelSelectAll = new Zaldaren.Windows.Forms.Metro.MetroLinkLabel();
            this.buttonBrowseForFile = new Zaldaren.Windows.Forms.Metro.MetroToolButton();
            this.textBoxFilename = new Zaldaren.Windows.Forms.Metro.MetroTextBox();
            this.labelEx1 = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.singleSlidePreview = new ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels.Import.SlidePreviewPanel();
            this.gridList = new Zaldaren.Windows.Forms.GridList();
            this.SuspendLayout();
            resources.ApplyResources(this.labelSlidesTitle, "labelSlidesTitle");
            this.labelSlidesTitle.Name = "labelSlidesTitle";
            resources.ApplyResources(this.slidePicker, "slidePicker");
            this.slidePicker.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(204)))), ((int)(((byte)(209)))));
            this.slidePicker.Name = "slidePicker";
            resources.ApplyResources(this.linkLabelSelectNone, "linkLabelSelectNone");
            this.linkLabelSelectNone.LabelType = Zaldaren.Windows.Forms.Metro.MetroLinkLabelType.Normal;
            this.linkLabelSelectNone.Name = "linkLabelSelectNone";
            this.linkLabelSelectNone.TabStop = true;
            this.linkLabelSelectNone.Click += new System.EventHandler(this.linkLabelSelectNone_Click);
            resources.ApplyResources(this.linkLabelSelectAll, "linkLabelSelectAll");
            this.linkLabelSelectAll.LabelType = Zaldaren.Windows.Forms.Metro.MetroLinkLabelType.Normal;
            this.linkLabelSelectAll.Name = "linkLabelSelectAll";
            this.linkLabelSelectAll.TabStop = true;
            this.linkLabelSelectAll.Click += new System.EventHandler(this.linkLabelSelectAll_Click);
            resources.ApplyResources(this.buttonBrowseForFile, "buttonBrowseForFile");
            this.buttonBrowseForFile.Name = "buttonBrowseForFile";
            this.buttonBrowseForFile.Click += new System.EventHandler(this.buttonBrowseForFile_Click);
            resources.ApplyResources(this.textBoxFilename, "textBoxFilename");
            this.textBoxFilename.Name = "textBoxFilename";
            resources.ApplyResources(this.labelEx1, "labelEx1");
            this.labelEx1.Name = "labelEx1";
            resources.ApplyResources(this.singleSlidePreview, "singleSlidePreview");
            this.singleSlidePreview.AllowHitTest = true;
            this.singleSlidePreview.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(204)))), ((int)(((byte)(209)))));
            this.singleSlidePreview.Image = null;
            this.singleSlidePreview.Name = "singleSlidePreview";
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
            this.gridList.DisplayCountMode = Zaldaren.Windows.Forms.GridListDisplayCount.Fixed;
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
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.labelSlidesTitle);
            this.Controls.Add(this.slidePicker);
            this.Controls.Add(this.gridList);
            this.Controls.Add(this.singleSlidePreview);
            this.Controls.Add(this.linkLabelSelectNone);
            this.Controls.Add(this.linkLabelSelectAll);
            this.Controls.Add(this.buttonBrowseForFile);
            this.Controls.Add(this.textBoxFilename);
            this.Controls.Add(this.labelEx1);
            this.Name = "ImportSlideSelectionPanel";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
