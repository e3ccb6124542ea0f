namespace Zaldaren.Design.UI;

partial class TabOrderDialog
{
    private System.ComponentModel.IContainer components;
    private Zaldaren.Windows.Forms.PanelEx panelTop;
    private Zaldaren.Windows.Forms.Metro.MetroRadioButton radioCustomOrder;
    private Zaldaren.Windows.Forms.Metro.MetroRadioButton radioDefaultOrder;
    private Zaldaren.Windows.Forms.Metro.MetroLabel metroLabel1;
    private Zaldaren.Windows.Forms.PanelEx panelBottom;
    private Zaldaren.Windows.Forms.Metro.MetroToolButton resetButton;
    private Zaldaren.Windows.Forms.Metro.MetroToolButton removeButton;
    private TabOrderShapePickerButton addButton;
    private Zaldaren.Windows.Forms.Metro.MetroToolButton downButton;
    private Zaldaren.Windows.Forms.Metro.MetroToolButton upButton;
    private Zaldaren.Windows.Forms.PanelEx panelMiddle;
    private Zaldaren.Windows.Forms.GridList gridList;

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        var resources = new System.ComponentModel.ComponentResourceManager(typeof(TabOrderDialog));
        panelTop = new Zaldaren.Windows.Forms.PanelEx();
        radioCustomOrder = new Zaldaren.Windows.Forms.Metro.MetroRadioButton();
        radioDefaultOrder = new Zaldaren.Windows.Forms.Metro.MetroRadioButton();
        metroLabel1 = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        panelBottom = new Zaldaren.Windows.Forms.PanelEx();
        resetButton = new Zaldaren.Windows.Forms.Metro.MetroToolButton();
        removeButton = new Zaldaren.Windows.Forms.Metro.MetroToolButton();
        downButton = new Zaldaren.Windows.Forms.Metro.MetroToolButton();
        upButton = new Zaldaren.Windows.Forms.Metro.MetroToolButton();
        panelMiddle = new Zaldaren.Windows.Forms.PanelEx();
        gridList = new Zaldaren.Windows.Forms.GridList();
        addButton = new TabOrderShapePickerButton();
        bottomPanel.SuspendLayout();
        panelTop.SuspendLayout();
        panelBottom.SuspendLayout();
        panelMiddle.SuspendLayout();
        SuspendLayout();
        // 
        // bottomPanel
        // 
        resources.ApplyResources(bottomPanel, "bottomPanel");
        // 
        // cancelButton
        // 
        resources.ApplyResources(cancelButton, "cancelButton");
        // 
        // okButton
        // 
        resources.ApplyResources(okButton, "okButton");
        // 
        // panelTop
        // 
        panelTop.Controls.Add(radioCustomOrder);
        panelTop.Controls.Add(radioDefaultOrder);
        panelTop.Controls.Add(metroLabel1);
        resources.ApplyResources(panelTop, "panelTop");
        panelTop.Name = "panelTop";
        // 
        // radioCustomOrder
        // 
        resources.ApplyResources(radioCustomOrder, "radioCustomOrder");
        radioCustomOrder.Name = "radioCustomOrder";
        radioCustomOrder.TabStop = true;
        // 
        // radioDefaultOrder
        // 
        resources.ApplyResources(radioDefaultOrder, "radioDefaultOrder");
        radioDefaultOrder.Name = "radioDefaultOrder";
        radioDefaultOrder.TabStop = true;
        // 
        // metroLabel1
        // 
        resources.ApplyResources(metroLabel1, "metroLabel1");
        metroLabel1.Name = "metroLabel1";
        // 
        // panelBottom
        // 
        panelBottom.Controls.Add(resetButton);
        panelBottom.Controls.Add(removeButton);
        panelBottom.Controls.Add(addButton);
        panelBottom.Controls.Add(downButton);
        panelBottom.Controls.Add(upButton);
        resources.ApplyResources(panelBottom, "panelBottom");
        panelBottom.Name = "panelBottom";
        // 
        // resetButton
        // 
        resources.ApplyResources(resetButton, "resetButton");
        resetButton.Name = "resetButton";
        // 
        // removeButton
        // 
        resources.ApplyResources(removeButton, "removeButton");
        removeButton.Name = "removeButton";
        // 
        // downButton
        // 
        resources.ApplyResources(downButton, "downButton");
        downButton.Name = "downButton";
        // 
        // upButton
        // 
        resources.ApplyResources(upButton, "upButton");
        upButton.Name = "upButton";
        // 
        // panelMiddle
        // 
        panelMiddle.Controls.Add(gridList);
        resources.ApplyResources(panelMiddle, "panelMiddle");
        panelMiddle.Name = "panelMiddle";
        // 
        // gridList
        // 
        gridList.AllowBigThumbnail = false;
        gridList.AllowControlMultiSelect = false;
        gridList.AllowDragDrop = true;
        gridList.AllowDrop = true;
        gridList.AllowHeaderSelection = false;
        gridList.AllowMultiSelect = false;
        gridList.AllowNullSelection = true;
        gridList.CausesValidation = false;
        gridList.CheckCheckBoxOnClick = false;
        gridList.Columns = null;
        gridList.DisplayCountMode = Zaldaren.Windows.Forms.GridListDisplayCount.Fixed;
        resources.ApplyResources(gridList, "gridList");
        gridList.EditableGroupHeaders = true;
        gridList.FixedRowCount = 0;
        gridList.Group = null;
        gridList.GroupHeaderHeight = 35;
        gridList.HeaderHeight = 32;
        gridList.InMouseDown = false;
        gridList.InMouseUp = false;
        gridList.LastGroupLocked = false;
        gridList.Name = "gridList";
        gridList.NumberingStyle = Zaldaren.Windows.Forms.GridListNumberingStyle.None;
        gridList.NumberingWidth = 30;
        gridList.OverrideUndoRedo = false;
        gridList.Project = null;
        gridList.RowHeight = 30;
        gridList.SelectChildrenWithGroupHeader = true;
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
        // addButton
        // 
        resources.ApplyResources(addButton, "addButton");
        addButton.Name = "addButton";
        addButton.ShowDropArrow = true;
        // 
        // TabOrderDialog
        // 
        resources.ApplyResources(this, "$this");
        Controls.Add(panelMiddle);
        Controls.Add(panelBottom);
        Controls.Add(panelTop);
        FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
        Name = "TabOrderDialog";
        Controls.SetChildIndex(bottomPanel, 0);
        Controls.SetChildIndex(panelTop, 0);
        Controls.SetChildIndex(panelBottom, 0);
        Controls.SetChildIndex(panelMiddle, 0);
        bottomPanel.ResumeLayout(false);
        panelTop.ResumeLayout(false);
        panelTop.PerformLayout();
        panelBottom.ResumeLayout(false);
        panelMiddle.ResumeLayout(false);
        ResumeLayout(false);
    }
}
