/*
 * Lets the user tick slides from the current story's scenes or from the project's question banks
 * and then copy or move them into one target question bank. The constructor builds a translator
 * over the story's scenes, fills the two enum combos, configures the grid and shows the story
 * translator first. Choosing a different source swaps the grid's project between that story
 * translator and a freshly built question bank translator. Commit reads whatever source the grid
 * currently shows, gathers the checked slides and hands them to ImportSlides, which copies or
 * moves them according to the method combo. QuestionBank must be set before Commit or a switch to
 * question banks.
 */
using CaptureResources = ElbeLia.Properties.CaptureResources;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Text;
using Zaldaren.Model;
using ElbeLia.Properties;
using ElbeLia.UI.Interaction.FormView;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using ElbeLia.Quiz;
namespace ElbeLia.UI.Quiz
{
    public class QuestionBankImportControl : BaseUserControl
    {
        IQuestionBankScene questionbank;
        /// <summary>
        /// Built once and reused each time the story source is reselected, so its groups keep their
        /// state across source switches; disposed in Dispose.
        /// </summary>
        private readonly GridListStoryTranslator st;
        /// <summary>
        /// Rebuilt on every switch to the question bank source; only the latest one is kept and
        /// disposed.
        /// </summary>
        GridListStoryTranslator qbt;

        private IContainer components = null;
        private PanelEx panelTop;
        private PanelEx panelMain;
        private GridList gridList;
        private MetroLabel labelImport;
        private MetroComboBox comboBoxImportMethod;
        private MetroComboBox comboBoxImportFrom;
        private MetroLabel labelImportFrom;

        public QuestionBankImportControl()
        {
            InitializeComponent();
            // Bypass all code below in the designer
            if (IDE.DesignMode) return;
            st = new GridListStoryTranslator(StoryFile.CurrentProject.Scenes);
            foreach (var group in st.GridListGroups)
            {
                group.Randomize = false;
            }

            PopulateCombos();
            InitGridList();
            LoadGridList();
        }

        public IQuestionBankScene QuestionBank
        {
            get { return questionbank; }
            set { questionbank = value; }
        }

        private void PopulateCombos()
        {
            comboBoxImportMethod.LoadEnum(typeof(QuestionBankImportMethod));
            // Selecting the first enum value up front gives SelectedEnum a value even if the user
            // never opens the combo.
            comboBoxImportMethod.SelectedIndex = 0;

            comboBoxImportFrom.LoadEnum(typeof(QuestionBankImportFrom));
            comboBoxImportFrom.SelectedIndex = 0;

            // SelectionChangeCommitted is raised only by user choices, so setting SelectedIndex in
            // code above does not swap the grid's project.
            comboBoxImportFrom.SelectionChangeCommitted += comboBoxImportFrom_SelectionChangeCommitted;
        }

        private void comboBoxImportFrom_SelectionChangeCommitted(object sender, EventArgs e)
        {
            var selectedImportFrom = (QuestionBankImportFrom)comboBoxImportFrom.SelectedEnum;

            if (selectedImportFrom == QuestionBankImportFrom.Story)
            {
                gridList.Project = st;
            }
            else
            {
                // The old translator stays alive until the grid has been given the new one, so the
                // grid never holds a disposed project.
                var previous = qbt;
                // Receives the target bank, which is why QuestionBank must already be assigned
                // when the user picks this source.
                qbt = new GridListStoryTranslator(StoryFile.CurrentProject.QuizManager.QuestionBanks, QuestionBank);
                gridList.Project = qbt;
                if (previous != null) previous.Dispose();
            }
        }

        private void InitGridList()
        {
            gridList.AllowDragDrop = false;
            gridList.AllowBigThumbnail = true;
            // Raises the designer's 23-pixel rows to leave room for the 65 by 40 thumbnails set on
            // the slide column below.
            gridList.RowHeight = 51;
            gridList.Appearance.AlternateRowColors = false;
            gridList.Appearance.ItemFont = Fonts.CreateDefaultFont(gridList.Appearance.ItemFont.Name, 8f, FontStyle.Regular, 1);
            gridList.NumberingStyle = GridListNumberingStyle.Numeric;
            gridList.EditableGroupHeaders = false;
            gridList.CheckCheckBoxOnClick = true;
            gridList.ShowGroupIncludeOption = true;
            gridList.ShowHeader = false;

            // The checkbox column binds to questionInclude at a fixed 60 pixels; the slide column
            // binds to questionText, starts at 100 pixels and sizes itself.
            var importColumn = new GridListColumn(CaptureResources.Resources.Import, "questionInclude",GridListItemDisplayType.Checkbox, ImportColumnWidth,GridListColumnWidthType.Fixed);
            var slideColumn = new GridListColumn(CaptureResources.Resources.Slide, "questionText", GridListItemDisplayType.Text, SlideColumnWidth, GridListColumnWidthType.Auto);
            slideColumn.CustomImageSize = new Size(65, 40);
            slideColumn.DrawImageBorder = true;

            gridList.Columns = new[]{importColumn, slideColumn};
        }

        private int SlideColumnWidth { get { return 100; } }

        private int ImportColumnWidth { get { return 60; } }

        private void LoadGridList()
        {
            gridList.Project = st;
        }

        public void Commit()
        {
            using (new WaitCursor())
            {
                var selectedSlides = new List<ISlide>();
                // Walks gridList.Project rather than st or qbt, so only slides from the source on
                // screen are imported.
                foreach (var group in gridList.Project.GridListGroups)
                {
                    foreach (var item in group.GridListItems)
                    {
                        // We basically have to typecast then pull back in as SlideTranslator
                        var translator = item as GridListSlideTranslator;
                        if (translator.Checked)
                        {
                            selectedSlides.Add(translator.Slide);
                        }
                    }
                }

                // With nothing ticked, ImportSlides is not called at all and the bank is left
                // unchanged.
                if (selectedSlides.Count > 0)
                {
                    ImportSlides(selectedSlides.ToArray());
                }
            }
        }

        private void ImportSlides(ISlide[] slides )
        {
            try
            {
                var selectedImportMethod = (QuestionBankImportMethod)comboBoxImportMethod.SelectedEnum;

                // Copy: each slide is copied from its own scene's slide list, then pasted into the
                // bank with no formatting, one slide at a time after a single BeginSlidePaste.
                if (selectedImportMethod == QuestionBankImportMethod.Copy)
                {
                    QuestionBank.BeginSlidePaste();
                    foreach (var s in slides)
                    {
                        s.Scene.Slides.Copy(s);
                        QuestionBank.Slides.Paste(Zaldaren.Model.PasteFormatting.None);
                    }
                }
                else
                {
                    // Move: every Add runs inside one BatchOperation, so the whole move is grouped
                    // as one operation.
                    using (new BatchOperation("MoveTo", ProjectProvider.Current, true, "ImportSlides"))
                    {
                        foreach (var s in slides)
                        {
                            QuestionBank.Slides.Add(s);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from either path stops the loop and is shown in a message box
                // owned by this control instead of reaching Commit's caller.
                MessageBox.Show(this, ex.Message);
            }
        }



        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Both translators were created by this control, so it disposes them along with the
            // designer components.
            if (disposing && st != null) st.Dispose();
            if (disposing && qbt != null) qbt.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(QuestionBankImportControl));
            panelTop = new PanelEx();
            comboBoxImportFrom = new MetroComboBox();
            labelImportFrom = new MetroLabel();
            labelImport = new MetroLabel();
            comboBoxImportMethod = new MetroComboBox();
            panelMain = new PanelEx();
            gridList = new GridList();
            panelTop.SuspendLayout();
            panelMain.SuspendLayout();
            SuspendLayout();
            // 
            // panelTop
            // 
            resources.ApplyResources(panelTop, "panelTop");
            panelTop.Controls.Add(comboBoxImportFrom);
            panelTop.Controls.Add(labelImportFrom);
            panelTop.Controls.Add(labelImport);
            panelTop.Controls.Add(comboBoxImportMethod);
            panelTop.Name = "panelTop";
            // 
            // comboBoxImportFrom
            // 
            resources.ApplyResources(comboBoxImportFrom, "comboBoxImportFrom");
            comboBoxImportFrom.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxImportFrom.FormattingEnabled = true;
            comboBoxImportFrom.Name = "comboBoxImportFrom";
            // 
            // labelImportFrom
            // 
            resources.ApplyResources(labelImportFrom, "labelImportFrom");
            labelImportFrom.Name = "labelImportFrom";
            // 
            // labelImport
            // 
            resources.ApplyResources(labelImport, "labelImport");
            labelImport.Name = "labelImport";
            // 
            // comboBoxImportMethod
            // 
            resources.ApplyResources(comboBoxImportMethod, "comboBoxImportMethod");
            comboBoxImportMethod.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxImportMethod.FormattingEnabled = true;
            comboBoxImportMethod.Name = "comboBoxImportMethod";
            // 
            // panelMain
            // 
            resources.ApplyResources(panelMain, "panelMain");
            panelMain.Controls.Add(gridList);
            panelMain.Name = "panelMain";
            // 
            // gridList
            // 
            resources.ApplyResources(gridList, "gridList");
            gridList.AllowBigThumbnail = false;
            gridList.AllowControlMultiSelect = false;
            gridList.AllowDragDrop = true;
            gridList.AllowDrop = true;
            gridList.AllowHeaderSelection = true;
            gridList.AllowMultiSelect = true;
            gridList.AllowNullSelection = true;
            gridList.CausesValidation = false;
            gridList.CheckCheckBoxOnClick = false;
            gridList.Columns = null;
            gridList.DisplayCountMode = GridListDisplayCount.Unlimited;
            gridList.EditableGroupHeaders = true;
            gridList.FixedRowCount = 0;
            gridList.Group = null;
            gridList.GroupHeaderHeight = 35;
            gridList.HeaderHeight = 23;
            gridList.InMouseDown = false;
            gridList.InMouseUp = false;
            gridList.LastGroupLocked = false;
            gridList.LockedLastGroupCheckText = "Display Quiz Results";
            gridList.Name = "gridList";
            gridList.NumberingStyle = GridListNumberingStyle.Numeric;
            gridList.NumberingWidth = 30;
            gridList.OverrideUndoRedo = false;
            gridList.Project = null;
            gridList.RowHeight = 23;
            gridList.SelectChildrenWithGroupHeader = false;
            gridList.SelectedGroup = null;
            gridList.SelectedItem = null;
            gridList.SelectedRow = null;
            gridList.ShowGroupIncludeCombo = false;
            gridList.ShowGroupIncludeOption = false;
            gridList.ShowHeader = true;
            gridList.ShowItemLinks = true;
            gridList.ShowScrollbar = true;
            gridList.SmallListMode = false;
            gridList.SuspendUpdates = false;
            gridList.TextHostProvider = null;
            gridList.UseFixedRowCount = false;
            // 
            // QuestionBankImportControl
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.None;
            Controls.Add(panelMain);
            Controls.Add(panelTop);
            Name = "QuestionBankImportControl";
            panelTop.ResumeLayout(false);
            panelTop.PerformLayout();
            panelMain.ResumeLayout(false);
            ResumeLayout(false);

        }
    }
}
