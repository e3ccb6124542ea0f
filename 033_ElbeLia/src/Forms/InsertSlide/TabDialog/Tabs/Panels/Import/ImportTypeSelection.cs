/*
 * Shows one tile per available import source and lets the user pick one. A click, Space or Enter
 * asks the parent ImportMainPanel to load a file of the selected type. The tiles are built from
 * ribbon commands after the control loads, and each tile's Tag carries its ImportFileType. A
 * selection change only records the chosen type on the parent's ImportTab, while clicks and keys
 * start the load.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Design.Commands;
using ElbeLia.Import.Common;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels.Import
{
    [ToolboxItem(false)]
    public sealed class ImportTypeSelection : UserControl
    {
        #region ctor

        public ImportTypeSelection()
        {
            InitializeComponent();

            // to prevent flicker, user a double buffered panel
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            BackColor = Color.Transparent;
            BorderStyle = BorderStyle.None;

            // Single selection with no selection allowed, so SelectedImportFileType can yield at
            // most one type, or None.
            slidePicker.GroupViewPanel.ChildSize = ImportChildSize.PowerPoint;
            slidePicker.GroupViewPanel.ShowGroupHeaders = false;
            slidePicker.GroupViewPanel.AllowMultiSelect = false;
            slidePicker.GroupViewPanel.AllowNoSelection = true;
            slidePicker.GroupViewPanel.SingleClickToSelect = true;
            slidePicker.GroupViewPanel.OnSelectionChange += slidePicker_OnSelectionChange;
        }

        #endregion

        #region Properties

        private ImportMainPanel ImportMainPanel
        {
            get { return Parent as ImportMainPanel; }
        }

        #endregion

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // BeginInvoke queues the build on the message loop, so it runs after OnLoad and the
            // rest of the load processing have returned rather than inside them.
            BeginInvoke((MethodInvoker) delegate { InitializeListView(); });
        }

        #region Private

        private void InitializeListView()
        {
            // The tile list stays empty in the designer.
            if (Zaldaren.Configuration.IDE.DesignMode)
            {
                return;
            }

            ImportViewData viewData = new ImportViewData();
            // All tiles live as children of this one group at index 0. ShowGroupHeaders is false,
            // so its text is not shown.
            viewData.Items.Add(new ImportViewItem("Group", Guid.Empty, null, false));

            // Tiles appear in call order. A command that cannot be found skips its tile, so fewer
            // than five tiles may appear.
            AddListItemFromCommand(viewData, ImportFileType.PowerPoint, "PowerPoint48x48.png", "RibbonImportPowerPoint");
            AddListItemFromCommand(viewData, ImportFileType.QuizMaker, "Quizmaker48x48.png", "RibbonImportQuizMaker");
            AddListItemFromCommand(viewData, ImportFileType.Engage, "Engage48x48.png", "RibbonImportEngage");
            AddListItemFromCommand(viewData, ImportFileType.Storyline, "Storyline48x48.png", "FromStory");
            AddListItemFromCommand(viewData, ImportFileType.QuestionsFromFile, "ImportQuestions48x48.png", "RibbonImportQuestions");

            slidePicker.GroupViewPanel.ViewData = viewData;

            // Groups[0] exists once ViewData has been assigned. A click on a child tile control
            // does not raise the picker's own Click, so each tile's MouseClick is forwarded to the
            // same handler.
            foreach (ImportChildControl child in slidePicker.GroupViewPanel.Groups[0].Children)
            {
                child.MouseClick += (sender, args) => slidePicker_Click(this, EventArgs.Empty);
            }
        }

        private void AddListItemFromCommand(ImportViewData viewData, ImportFileType importFileType, string imageName, string commandName)
        {
            var command = Command.GetCommand(commandName);
            if (command != null)
            {
                Image image = Resources.GetImage(imageName);
                ImportViewItem item = new ImportViewItem(command.Text, Guid.Empty, image, false) {Tag = importFileType};
                ((ImportViewItem) viewData.Items[0]).AddChild(item);
            }
        }

        private ImportFileType SelectedImportFileType
        {
            get
            {
                // Multi-select is off, so at most one child is selected and FirstOrDefault picks
                // it.
                ImportViewItem importViewItem = (ImportViewItem) slidePicker.GroupViewPanel.ViewData.Items[0].Children.FirstOrDefault(c => c.Selected);
                if (importViewItem != null)
                {
                    return (ImportFileType) importViewItem.Tag;
                }

                // Returned when no tile is selected.
                return ImportFileType.None;
            }
        }

        #endregion

        #region Events Handling

        private void slidePicker_OnSelectionChange(object sender, EventArgs eventArgs)
        {
            // Skipped while the control is not hosted in an ImportMainPanel that has an ImportTab.
            if (ImportMainPanel != null && ImportMainPanel.ImportTab != null)
            {
                ImportMainPanel.ImportTab.ImportFileType = SelectedImportFileType;
            }
        }

        private void slidePicker_Click(object sender, EventArgs e)
        {
            ImportMainPanel.LoadProject(SelectedImportFileType);
        }

        private void slidePicker_KeyPress(object sender, KeyPressEventArgs e)
        {
            int keyChar = e.KeyChar;
            // Keys.Space and Keys.Enter have the values 32 and 13, which match the characters ' '
            // and '\r'. Handled stops any further processing of the key.
            if (keyChar == (int) Keys.Space || keyChar == (int) Keys.Enter)
            {
                e.Handled = true;
                ImportMainPanel.LoadProject(SelectedImportFileType);
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private IContainer components;

        private MetroLabel labelEx1;
        private ImportGroupViewControl slidePicker;
        private Panel panelImportTypes;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportTypeSelection));
            this.labelEx1 = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.slidePicker = new Zaldaren.Windows.Forms.ImportGroupViewControl();
            this.panelImportTypes = new System.Windows.Forms.Panel();
            this.panelImportTypes.SuspendLayout();
            this.SuspendLayout();
            // labelEx1
            resources.ApplyResources(this.labelEx1, "labelEx1");
            this.labelEx1.LabelType = Zaldaren.Windows.Forms.Metro.MetroLabelType.Header;
            this.labelEx1.Name = "labelEx1";
            // slidePicker
            resources.ApplyResources(this.slidePicker, "slidePicker");
            this.slidePicker.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(204)))), ((int)(((byte)(209)))));
            this.slidePicker.Name = "slidePicker";
            this.slidePicker.Click += new System.EventHandler(this.slidePicker_Click);
            this.slidePicker.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.slidePicker_KeyPress);
            // panelImportTypes
            resources.ApplyResources(this.panelImportTypes, "panelImportTypes");
            this.panelImportTypes.BackColor = System.Drawing.Color.White;
            this.panelImportTypes.Controls.Add(this.slidePicker);
            this.panelImportTypes.Name = "panelImportTypes";
            // ImportTypeSelection
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.panelImportTypes);
            this.Controls.Add(this.labelEx1);
            this.Name = "ImportTypeSelection";
            this.panelImportTypes.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
