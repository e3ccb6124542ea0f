/*
 * Implements one row of a GridList as a control that holds its cells in Items, paints them and
 * passes mouse, hover, selection, drag and hide notifications to them. Mouse and drag hit tests
 * find the first cell whose Location contains the point. A left-button move that leaves the
 * rectangle recorded at mouse down starts a drag through the GridList. Drops are accepted only for
 * data carrying this GridList's handle. A one-shot one-second hover timer can open a big thumbnail
 * window, and leaving the row closes it. AddNumberingCol can add an optional numbering cell.
 */
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;

using Microsoft.Extensions.Logging;

using Zaldaren.Diagnostics;
using Zaldaren.Dialogs;
using Zaldaren.Resources;
using Zaldaren.Runtime.InteropServices;
using System;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms;

/// <summary>
/// Base class for rows that are used in the gridlist control
/// </summary>
public class GridListRowBase : Control
{
    /// <summary>
    /// Cells of the row, in paint and hit-test order; OnPaint, NotifyRowDragging, NotifyHidden and
    /// GetSelectedItem cast every entry to GridListItemBase.
    /// </summary>
    protected ArrayList Items = new ArrayList();
    protected GridListColumn[] gridlistcolumns;
    /// <summary>
    /// Created on the first AddNumberingCol call and then reused; while null, SetNumberingItemWidth
    /// and the Number setter skip it.
    /// </summary>
    GridListHeaderItem numberingItem;
    string number = string.Empty;
    protected bool useNumbering;
    protected bool selected;
    protected bool hovered;
    IGridListGroup group;
    GridList gridList;
    /// <summary>
    /// Rectangle.Empty means no drag is pending; set on mouse down, cleared on mouse up and when a
    /// child control is added.
    /// </summary>
    Rectangle dragRectFromMouseDown;
    BigThumbWindow thumbwindow;
    /// <summary>
    /// Set by OnDoubleClick so the mouse-up that follows is not forwarded to a cell; OnMouseUp
    /// resets it.
    /// </summary>
    bool justdoubleclicked;
    controlComparer contComp = new controlComparer();
    bool drawRowSeparator = true;
    /// <summary>
    /// Only reset in this class, by ResetControlClickCount.
    /// </summary>
    protected int controlclickcount;
    /// <summary>
    /// Windows Forms timer, so Tick runs on the UI thread; run as one-shot by hovertimer_Tick.
    /// </summary>
    readonly System.Windows.Forms.Timer hovertimer = new System.Windows.Forms.Timer();

    /// <summary>
    /// AllowDrop is needed for OnDragOver and OnDragDrop to fire; the paint styles route background
    /// and content through one double buffer, and ResizeRedraw repaints the bottom separator after
    /// a height change.
    /// </summary>
    public GridListRowBase(GridList gridList)
    {
        this.gridList = gridList;
        this.AllowDrop = true;
        this.SetStyle(ControlStyles.UserPaint, true);
        this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        this.SetStyle(ControlStyles.DoubleBuffer, true);
        this.SetStyle(ControlStyles.ResizeRedraw, true);
        this.hovertimer.Tick += hovertimer_Tick;
    }
    #region Cleanup
    /// <summary>
    /// The GridList's shared ComboBox, TextBox and Spinner are removed and their Tag cleared first,
    /// so the later loop that disposes child controls does not dispose them; a failure on one child
    /// is logged and the loop goes on.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            group = null;

            if (this.Controls.Contains(this.GridList.ComboBox))
            {
                this.GridList.ComboBox.Tag = null;
                this.Controls.Remove(this.GridList.ComboBox);
            }

            if (this.Controls.Contains(this.GridList.TextBox))
            {
                this.GridList.TextBox.Tag = null;
                this.Controls.Remove(this.GridList.TextBox);
            }

            if (this.Controls.Contains(this.GridList.Spinner))
            {
                this.GridList.Spinner.Tag = null;
                this.Controls.Remove(this.GridList.Spinner);
            }


            // Stopped before disposal so no tick reaches a disposed row.
            hovertimer.Stop();
            this.hovertimer.Dispose();

            foreach (Control c in this.Controls)
            {
                try
                {
                    if (c != null)
                    {
                        Controls.Remove(c);
                        c.Dispose();
                    }
                }
                catch (Exception ex)
                {
                    Loggers.GridList.LogCritical(
                        ex,
                        "Failed to remove or dispose a grid row control: {ExceptionMessage} (RowType: {RowType}, ControlType: {ControlType})",
                        ex.Message,
                        this.GetType().FullName,
                        c?.GetType().FullName
                    );
                }
            }

        }
        base.Dispose(disposing);
    }
    #endregion

    public virtual GridListColumn[] Columns
    {
        get => gridlistcolumns;
        set => gridlistcolumns = value;
    }

    #region Numbering
    internal void SetNumberingItemWidth(int width)
    {
        if (this.numberingItem != null)
        {
            this.numberingItem.Width = width;
        }
    }
    /// <summary>
    /// Each call resets the numbering cell layout: GridList.NumberingWidth wide, full row height,
    /// at left 0, bold only for GridListRow. fullDivider can only turn the full divider on, never
    /// off.
    /// </summary>
    protected void AddNumberingCol(bool fullDivider)
    {
        if (this.numberingItem == null)
        {
            this.numberingItem = new GridListHeaderItem(this);
            this.Items.Add(this.numberingItem);
        }

        if (this is GridListRow)
        {
            this.numberingItem.Bold = true;
        }
        this.numberingItem.CenterText = true;
        this.numberingItem.Width = this.GridList.NumberingWidth;
        this.numberingItem.Height = this.Height;
        this.numberingItem.Left = 0;
        this.numberingItem.HasDivider = true;
        if (fullDivider)
        {
            this.numberingItem.HasFullDivider = true;
        }
        this.numberingItem.Title = Number;
    }

    public bool UseNumbering
    {
        get => useNumbering;
        set => useNumbering = value;
    }

    /// <summary>
    /// The title is pushed only when numbering is on and the cell exists; otherwise the value is
    /// kept and applied by the next AddNumberingCol.
    /// </summary>
    public string Number
    {
        get => number;
        set
        {
            number = value;
            if (useNumbering && numberingItem != null)
            {
                numberingItem.Title = number;
            }
        }
    }

    public int IntNumber { get; set; }
    #endregion


    public bool Selected => selected;

    public virtual bool PerformTab(bool forward, bool justEntered)
    {
        return false;
    }

    internal int Index { get; set; }

    internal int IntendedTop { get; set; }
    internal int VirtualTop { get; set; }

    public IGridListItem Item { get; set; }

    public virtual IGridListGroup Group
    {
        get => group;
        set => group = value;
    }

    public GridListGroupHeader Header { get; set; }

    public GridList GridList
    {
        get => gridList;
        set => gridList = value;
    }

    /// <summary>
    /// Refresh repaints at once instead of waiting for a queued paint.
    /// </summary>
    public void NotifyRowHovered(bool hovered)
    {
        foreach (var o in this.Items)
        {
            (o as GridListItemBase).NotifyRowHovered(hovered);
        }
        this.hovered = hovered;
        this.Refresh();
    }

    /// <summary>
    /// Ignored while the GridList is entering edit mode. Cells and the group header are told only
    /// when the state really changes, but the row is invalidated on every call.
    /// </summary>
    public virtual void NotifyRowSelected(bool selected)
    {
        if (gridList.EnteringEditMode)
        {
            return;
        }

        if (selected != this.selected)
        {
            foreach (object o in Items)
            {
                if (o is GridListItemBase)
                {
                    (o as GridListItemBase).NotifyRowSelected(selected);
                }
            }
            this.selected = selected;
            if (this.Header != null)
            {
                this.Header.Invalidate(true);
            }
        }
        this.Invalidate(true);
    }

    public virtual void NotifyRowDragging(bool dragging, bool top)
    {
        foreach (GridListItemBase o in Items)
        {
            o.NotifyDisplayDragging(dragging, top);
        }
    }

    /// <summary>
    /// Marks exactly the sender cell selected and clears every other cell, comparing by reference.
    /// </summary>
    public void NotifyItemSelected(GridListItemBase sender)
    {
        foreach (object o in Items)
        {
            if (o is GridListItemBase)
            {
                (o as GridListItemBase).IsSelected = (o == sender);
            }
        }
    }

    /// <summary>
    /// Always fills white, ignoring BackColor.
    /// </summary>
    protected override void OnPaintBackground(PaintEventArgs pevent)
    {
        pevent.Graphics.FillRectangle(Brushes.White, 0, 0, this.Width, this.Height);
    }

    /// <summary>
    /// Cells paint in Items order, so later cells draw over earlier ones. The separator is drawn
    /// last on the bottom pixel row: with Height 24 it lands on y 23.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e)
    {
        foreach (GridListItemBase o in Items)
        {
            o.NotifyPaint(e);
        }
        if (DrawRowSeparator)
        {
            Graphics g = e.Graphics;
            Pen p = GDICache.GetPen(this.GridList.Appearance.BorderMain, 1f, DashStyle.Solid);
            g.DrawLine(p, new Point(0, Height - 1), new Point(Width, Height - 1));
        }
    }

    protected virtual bool DrawRowSeparator
    {
        get => drawRowSeparator;
        set => drawRowSeparator = value;
    }

    internal void NotifyHidden()
    {
        foreach (GridListItemBase i in Items)
        {
            i.NotifyHidden();
        }
    }

    /// <summary>
    /// Over a cell, that cell handles the drag. Otherwise only item collections or group data from
    /// this same GridList get Move; other data leaves Effect as is. top compares against half the
    /// height: with Height 20, client Y 9 gives true and Y 10 gives false.
    /// </summary>
    protected override void OnDragOver(DragEventArgs drgevent)
    {
        base.OnDragOver(drgevent);
        GridListItemBase selected = GetSelectedItem(drgevent);
        if (selected != null)
        {
            selected.NotifyDragOver(drgevent);
        }
        else
        {
            Point location = PointToClient(new Point(drgevent.X, drgevent.Y));
            bool top = location.Y < (this.Height / 2);
            if (drgevent.Data.GetDataPresent(typeof(GridListItemCollection)))
            {
                if (((GridListItemCollection)drgevent.Data.GetData(typeof(GridListItemCollection))).GridListHandle == this.GridList.Handle)
                {
                    drgevent.Effect = DragDropEffects.Move;
                    gridList.NotifyDisplayDragging(this, true, top);
                }
            }
            else if (drgevent.Data.GetDataPresent(typeof(GroupDragData)))
            {
                if (((GroupDragData)drgevent.Data.GetData(typeof(GroupDragData))).Handle == this.GridList.Handle)
                {
                    drgevent.Effect = DragDropEffects.Move;
                    gridList.NofityDisplayDraggingGroup(this, true, drgevent);
                }
            }
        }
    }

    /// <summary>
    /// The GridList performs the drop, given this row as target.
    /// </summary>
    protected override void OnDragDrop(DragEventArgs drgevent)
    {
        base.OnDragDrop(drgevent);
        this.GridList.EndDragDrop(this, drgevent);
    }

    protected override void OnControlAdded(ControlEventArgs e)
    {
        base.OnControlAdded(e);

        // Adding a child control, such as an editor, cancels any pending drag start.
        this.dragRectFromMouseDown = Rectangle.Empty;
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);
        if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
        {
            // The drag starts once the pointer leaves the mouse-down rectangle. The row is focused
            // in the GridList before BeginDragDrop.
            if ((dragRectFromMouseDown != Rectangle.Empty) && (!dragRectFromMouseDown.Contains(e.X, e.Y)))
            {
                this.GridList.NotifyFocus(this);
                this.GridList.BeginDragDrop(this);
            }
        }
        else
        {
            // Without the left button, the move goes to the cell under the pointer.
            GridListItemBase selected = GetSelectedItem(e);
            if (selected != null)
            {
                selected.NotifyMouseMove(e);
            }
        }
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        base.OnMouseDown(e);
        this.gridList.ItemWasCreated = false;
        // GridList.GetDragMouseDownRect supplies the tolerance area that OnMouseMove checks.
        this.dragRectFromMouseDown = GridList.GetDragMouseDownRect(e);
        GridListItemBase selected = GetSelectedItem(e);
        if (selected != null)
        {
            selected.NotifyMouseDown(e);
        }
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
        base.OnMouseUp(e);
        dragRectFromMouseDown = Rectangle.Empty;
        GridListItemBase selected = GetSelectedItem(e);
        // The mouse-up of a double click is swallowed once; the flag is cleared either way.
        if ((selected != null) && (!this.justdoubleclicked))
        {
            selected.NotifyMouseUp(e);
        }
        this.justdoubleclicked = false;
    }


    protected override void OnMouseEnter(EventArgs e)
    {
        base.OnMouseEnter(e);

        NotifyRowHovered(true);
        // After 1000 ms of hover, hovertimer_Tick may show a thumbnail.
        hovertimer.Interval = 1000;
        hovertimer.Start();

        // Uses exact equality, so Ctrl with Shift also counts as not Ctrl and resets every row's
        // click count.
        if (this.GridList.SelectChildrenWithGroupHeader && this.GridList.AllowControlMultiSelect && ModifierKeys != Keys.Control)
        {
            foreach (GridListRowBase prev in this.GridList.Rows)
            {
                prev.ResetControlClickCount();
            }
        }
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        base.OnMouseLeave(e);
        this.NotifyRowHovered(false);
        this.hovertimer.Stop();
        // Closes any thumbnail opened during this hover.
        this.HideThumbWindow();
    }

    private void hovertimer_Tick(object sender, EventArgs e)
    {
        // Stopping first makes the timer one-shot per hover.
        this.hovertimer.Stop();

        if (GridList.AllowBigThumbnail)
        {
            // A thumbnail is shown only when the GridList allows it, the row's Item provides one
            // and the image is not null.
            if (this.Item is IGridListItemBigThumbnailProvider provider)
            {
                Image img = provider.GetTempThumbnail();

                if (img != null)
                    ShowThumbWindow(img);
            }
        }
    }

    /// <summary>
    /// Keeps one window per row. An image arriving while a window is open is disposed because it is
    /// not used. The window is placed in screen coordinates 20 pixels right of the row's right
    /// edge, level with its top.
    /// </summary>
    private void ShowThumbWindow(Image img)
    {
        if (thumbwindow == null)
        {
            thumbwindow = new BigThumbWindow(img);
            Point p = PointToScreen(new Point(this.Width + 20, 0));
            thumbwindow.StartPosition = FormStartPosition.Manual;
            thumbwindow.Location = p;
            user32.ShowWindow(thumbwindow.Handle, ShowWindow.SW_SHOWNORMAL);
        }
        else
        {
            img.Dispose();
        }
    }

    /// <summary>
    /// Nulling the field lets the next hover create a new window.
    /// </summary>
    private void HideThumbWindow()
    {
        if (thumbwindow != null)
        {
            thumbwindow.Close();
            thumbwindow.Dispose();
            thumbwindow = null;
        }
    }

    protected override void OnDoubleClick(EventArgs e)
    {
        base.OnDoubleClick(e);
        if (gridList != null)
        {
            // Set before InvokeDoubleClick so the following mouse-up is skipped.
            justdoubleclicked = true;
            gridList.InvokeDoubleClick();
        }
    }

    /// <summary>
    /// Drag coordinates are screen coordinates, so they are converted to client space and wrapped
    /// in a synthetic left-button MouseEventArgs to reuse the mouse hit test.
    /// </summary>
    protected GridListItemBase GetSelectedItem(DragEventArgs e)
    {
        Point client = PointToClient(new Point(e.X, e.Y));
        MouseEventArgs args = new MouseEventArgs(MouseButtons.Left, 0, client.X, client.Y, 0);
        return GetSelectedItem(args);
    }
    /// <summary>
    /// Returns the first cell in Items order whose Location contains the point, so with overlapping
    /// cells the earlier one wins; null when none matches.
    /// </summary>
    protected GridListItemBase GetSelectedItem(MouseEventArgs e)
    {
        foreach (GridListItemBase l in Items)
        {
            if (l.Location.Contains(new Point(e.X, e.Y)))
            {
                return l;
            }
        }
        return null;
    }

    public void ResetControlClickCount()
    {
        controlclickcount = 0;
    }

    protected override void OnValidating(CancelEventArgs e)
    {
        base.OnValidating(e);
        // Runs after base handlers, so it logs any cancellation they set.
        if (e.Cancel)
        {
            Loggers.GridList.LogInformation(
                "Validation Cancelled (ControlType: {ControlType})",
                this.GetType().FullName
            );
        }
    }

    /// <summary>
    /// Orders controls by Left ascending, and equal Left gives 0; both arguments must be Controls.
    /// </summary>
    private sealed class controlComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            int r = 0;

            if ((x as Control).Left < (y as Control).Left)
            {
                r = -1;
            }
            else if ((x as Control).Left > (y as Control).Left)
            {
                r = 1;
            }
            return r;
        }
    }
}
