/*
 * Hosts a tree view inside a control whose 1-pixel padding lets its own back colour show as a
 * border. That colour switches between the theme's normal and focused text-box border colours. The
 * tree view is created on first access to TreeView and docked into panelContent. It is wired so
 * that focus and mouse enter/leave events recompute the border. Outside IDE.DesignMode, the
 * constructor's first border update reads TreeView, so it is what creates the tree view, after
 * InitializeComponent has built panelContent.
 */
using Zaldaren.Configuration;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Design.Publish.Player.Toc.View;

public class TocTreeViewPanel : UserControl
{
    TocTreeView tocTreeView;
    IContainer components;
    PanelEx panelContent;
    LabelEx labelEx1;
    PanelEx panelEye;
    PanelEx panelHeader;

    public TocTreeViewPanel()
    {
        InitializeComponent();
        UpdateBorderColor();
    }

    /// <summary>
    /// The ?? assignment builds the tree view once and caches it, so every later read returns the
    /// same instance.
    /// </summary>
    public TocTreeView TreeView => tocTreeView ?? (tocTreeView = CreateTreeView());

    /// <summary>
    /// Needs panelContent to exist, so it can only run after InitializeComponent. The try/finally
    /// resumes layout even if configuring or adding the control throws.
    /// </summary>
    TocTreeView CreateTreeView()
    {
        try
        {
            SuspendLayout();
            TocTreeView treeViewInstance = CreateTreeViewInstance();
            treeViewInstance.AllowDrop = true;
            treeViewInstance.BackColor = Color.White;
            treeViewInstance.BorderStyle = BorderStyle.None;
            treeViewInstance.ContextNode = null;
            treeViewInstance.Dock = DockStyle.Fill;
            treeViewInstance.DrawMode = TreeViewDrawMode.OwnerDrawText;
            treeViewInstance.DropTarget = null;
            treeViewInstance.HideSelection = false;
            treeViewInstance.HotTracking = true;
            treeViewInstance.HoveredPlusMinus = null;
            treeViewInstance.ItemHeight = 18;
            treeViewInstance.Location = new Point(0, 0);
            treeViewInstance.Name = "tocTreeView";
            treeViewInstance.NodeToCut = null;
            treeViewInstance.RestrictFolderInFolderDuringDrag = false;
            treeViewInstance.Size = new Size(467, 472);
            treeViewInstance.TabIndex = 0;
            treeViewInstance.GotFocus += treeViewInstance_GotFocus;
            treeViewInstance.LostFocus += treeViewInstance_LostFocus;
            treeViewInstance.MouseEnter += treeViewInstance_MouseEnter;
            treeViewInstance.MouseLeave += treeViewInstance_MouseLeave;
            panelContent.Controls.Add(treeViewInstance);
            return treeViewInstance;
        }
        finally
        {
            ResumeLayout();
        }
    }

    /// <summary>
    /// The border is recomputed on each visibility change, before VisibleChanged handlers are
    /// raised.
    /// </summary>
    protected override void OnVisibleChanged(EventArgs e)
    {
        UpdateBorderColor();
        base.OnVisibleChanged(e);
    }

    void treeViewInstance_MouseLeave(object sender, EventArgs e)
    {
        UpdateBorderColor();
    }

    void treeViewInstance_MouseEnter(object sender, EventArgs e)
    {
        UpdateBorderColor();
    }

    void treeViewInstance_LostFocus(object sender, EventArgs e)
    {
        UpdateBorderColor();
    }

    void treeViewInstance_GotFocus(object sender, EventArgs e)
    {
        UpdateBorderColor();
    }

    /// <summary>
    /// With Padding set to 1, the docked children leave a one-pixel frame, so this back colour is
    /// the visible border.
    /// </summary>
    void UpdateBorderColor()
    {
        BackColor = BorderColor;
    }

    protected Color BorderColor
    {
        get
        {
            if (IDE.DesignMode)
                return Color.Gray;
            // Any one of tree focus, focus anywhere inside this control, or the cursor over the
            // tree's window picks the focused colour.
            if (TreeView.Focused || ContainsFocus || MouseIsOver)
                return MetroTheme.ColorTable.TextBoxBorderColorFocused;
            return MetroTheme.ColorTable.TextBoxBorderColor;
        }
    }

    bool MouseIsOver
    {
        get
        {
            // Only an exact match with the tree's own handle counts, so the cursor over the header
            // reads as not over.
            return Zaldaren.Runtime.InteropServices.user32.WindowFromPoint(
            new Zaldaren.Runtime.InteropServices.POINT(Control.MousePosition)) == TreeView.Handle;
        }
    }

    /// <summary>
    /// Whatever this returns gets the same settings and event wiring in CreateTreeView.
    /// </summary>
    protected virtual TocTreeView CreateTreeViewInstance()
    {
        return new TocTreeView();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Adding panelContent before panelHeader lets the header take the top 5 pixels first, and the
    /// content then fills the rest.
    /// </summary>
    void InitializeComponent()
    {
        this.panelContent = new PanelEx();
        this.labelEx1 = new LabelEx();
        this.panelEye = new PanelEx();
        this.panelHeader = new PanelEx();
        this.panelHeader.SuspendLayout();
        this.SuspendLayout();
        // 
        // panelContent
        // 
        this.panelContent.BackColor = SystemColors.Control;
        this.panelContent.Dock = DockStyle.Fill;
        this.panelContent.Location = new Point(1, 6);
        this.panelContent.Name = "panelContent";
        this.panelContent.Size = new Size(467, 472);
        this.panelContent.TabIndex = 1;
        // 
        // labelEx1
        // 
        this.labelEx1.AllowWrapping = true;
        this.labelEx1.AutoSize = true;
        this.labelEx1.BackColor = Color.Transparent;
        this.labelEx1.Font = new Font("Arial", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
        this.labelEx1.Location = new Point(4, 4);
        this.labelEx1.Name = "labelEx1";
        this.labelEx1.Size = new Size(0, 15);
        this.labelEx1.TabIndex = 0;
        //
        // panelEye
        //
        this.panelEye.Dock = DockStyle.Right;
        this.panelEye.Location = new Point(432, 0);
        this.panelEye.Name = "panelEye";
        this.panelEye.Size = new Size(35, 5);
        this.panelEye.TabIndex = 1;
        // 
        // panelHeader
        // 
        this.panelHeader.BackColor = Color.White;
        this.panelHeader.Controls.Add(this.panelEye);
        this.panelHeader.Controls.Add(this.labelEx1);
        this.panelHeader.Dock = DockStyle.Top;
        this.panelHeader.Location = new Point(1, 1);
        this.panelHeader.Name = "panelHeader";
        this.panelHeader.Size = new Size(467, 5);
        this.panelHeader.TabIndex = 0;
        // 
        // TocTreeViewPanel
        // 
        this.AutoScaleMode = AutoScaleMode.None;
        this.Controls.Add(this.panelContent);
        this.Controls.Add(this.panelHeader);
        this.Name = "TocTreeViewPanel";
        this.Padding = new Padding(1);
        this.Size = new Size(469, 479);
        this.panelHeader.ResumeLayout(false);
        this.panelHeader.PerformLayout();
        this.ResumeLayout(false);

    }
}
