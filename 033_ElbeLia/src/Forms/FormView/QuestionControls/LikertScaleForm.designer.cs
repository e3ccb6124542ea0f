using System.ComponentModel;
using System.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Forms.FormView.QuestionControls
{
    partial class LikertScaleForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;
        private MetroCheckBox checkBoxShowNumbers;
        private GridList gridList;

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(LikertScaleForm));
            this.checkBoxShowNumbers = new Zaldaren.Windows.Forms.Metro.MetroCheckBox();
            this.gridList = new Zaldaren.Windows.Forms.GridList();
            this.bottomPanel.SuspendLayout();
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
            // checkBoxShowNumbers
            // 
            resources.ApplyResources(this.checkBoxShowNumbers, "checkBoxShowNumbers");
            this.checkBoxShowNumbers.Name = "checkBoxShowNumbers";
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
            this.gridList.RowHeight = 30;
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
            // LikertScaleForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.gridList);
            this.Controls.Add(this.checkBoxShowNumbers);
            this.Name = "LikertScaleForm";
            this.Controls.SetChildIndex(this.checkBoxShowNumbers, 0);
            this.Controls.SetChildIndex(this.gridList, 0);
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.bottomPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
