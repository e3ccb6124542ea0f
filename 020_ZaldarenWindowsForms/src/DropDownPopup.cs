/*
 * Popup window holding a single DropDownCatalogView that shows the owner's items. The constructor
 * creates and configures the view. AddGroup fills it, ClearCatalogView empties it, and
 * OnSizeChanged keeps it 4 pixels smaller than the popup in both dimensions. Selections reach the
 * popup through DoSelected and go on to PopupOwner.DoSelect.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms;

[ToolboxItem(false)]
public sealed class DropDownPopup : Popup
{
    private DropDownCatalogView catalogView;
    public IDropDownPopupOwner PopupOwner { get; set; }

    public DropDownPopup(IDropDownPopupOwner owner)
    {
        PopupOwner = owner;
        PopupBorderStyle = PopupBorderStyle.Fixed;
        MinimumSize = Size.Empty;
        MaximumSize = Size.Empty;
        // Names derive from the owner: an owner named sizeButton gives sizeButtonPopup here and
        // sizeButtonPopupView for the view.
        AccessibleName = owner.Name + "Popup";
        AddCatalogView();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (catalogView != null)
            {
                catalogView.Dispose();
                catalogView = null;
            }
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Falls back to 44, the size AddCatalogView sets, once the view has been disposed, and then
    /// ignores assignments; ItemWidth behaves the same way.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int ItemHeight
    {
        get => catalogView != null ? catalogView.ItemHeight : 44;
        set
        {
            if (catalogView != null)
            {
                catalogView.ItemHeight = value;
            }
        }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int ItemWidth
    {
        get => catalogView != null ? catalogView.ItemWidth : 44;
        set
        {
            if (catalogView != null)
            {
                catalogView.ItemWidth = value;
            }
        }
    }

    /// <summary>
    /// Configures the view while layout is suspended; ResumeLayout(false) resumes without forcing a
    /// layout pass. OnSizeChanged replaces the 180x176 size whenever the popup's size changes.
    /// </summary>
    private void AddCatalogView()
    {
        catalogView = new DropDownCatalogView();
        SuspendLayout();
        catalogView.BorderStyle = BorderStyle.None;
        catalogView.Dock = DockStyle.None;
        catalogView.ItemHeight = 44;
        catalogView.ItemWidth = 44;
        catalogView.ToolTipText = "";
        catalogView.ShowGrid = false;
        catalogView.ShowGuides = false;
        catalogView.DrawDivider = false;
        catalogView.Hover = Zaldaren.Drawing.Imaging.HoverState.Highlight;
        catalogView.ShowGroups = false;
        catalogView.Location = new Point(0, 0);
        catalogView.Size = new Size(180, 176);
        catalogView.AccessibleName = AccessibleName + "View";
        Controls.Add(catalogView);
        ResumeLayout(false);
    }

    /// <summary>
    /// Wraps an array copy of the collection in a group, so later changes to the collection's
    /// membership don't reach the view. It then recalculates scrolling.
    /// </summary>
    public void AddGroup(string name, DropDownCollection collection)
    {
        if (catalogView != null)
        {
            catalogView.AddGroup(new CatalogViewGroup(name, collection.AsArray()));
            catalogView.CalcAutoScroll();
        }
    }

    public void ClearCatalogView()
    {
        if (catalogView != null)
        {
            catalogView.Clear();
            catalogView.CalcAutoScroll();
        }
    }

    public void DoSelected(DropDownListItem item)
    {
        if (PopupOwner != null)
        {
            PopupOwner.DoSelect(item);
        }
    }

    protected override void OnSizeChanged(EventArgs e)
    {
        base.OnSizeChanged(e);
        if (catalogView != null)
        {
            // A 184x138 popup gives a 180x134 view.
            catalogView.Size = new Size(Width - 4, Height - 4);
        }
    }
}
