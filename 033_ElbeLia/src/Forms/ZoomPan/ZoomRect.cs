/*
 * Implements the draggable zoom rectangle drawn on a ZoomThumb. It keeps the zoom location in
 * slide coordinates, maps it onto thumbnail pixels, paints it with four corner handles, and turns
 * mouse drags back into slide-coordinate changes. OnMouseDown picks a handle and opens an undo
 * group. OnMouseMove moves or resizes the rectangle using the parent's aspect ratio and clamps it
 * to the slide. OnMouseUp disposes the group and selects the current zoom pan layer; the thumb
 * forwards its mouse events here and paints this rectangle last.
 */
using System.Drawing;
using System.Windows.Forms;
using ElbeLia.Properties;
using Zaldaren.Undo;

namespace ElbeLia.Forms.ZoomPan;

public sealed class ZoomRect
{
    /// <summary>
    /// Mouse position used for deltas: updated to each event's position while the whole rectangle
    /// moves, but left at the press point while resizing from a corner.
    /// </summary>
    PointF dragpoint = PointF.Empty;
    /// <summary>
    /// Slide-coordinate rectangle that resizes are measured from; captured on mouse down and
    /// refreshed on every move of a center drag.
    /// </summary>
    RectangleF sliderectonmousedown = RectangleF.Empty;

    // represents the displacement from the mouse pointer to the drag rect's top-left corner. 
    Point dragoffset = Point.Empty;

    Rectangle dragstartrect = Rectangle.Empty;
    /// <summary>
    /// Which part is being dragged; None outside a press-drag-release sequence.
    /// </summary>
    DragHandle draghandle = DragHandle.None;
    /// <summary>
    /// Outline pen width and side length of the square corner handles, in thumbnail pixels.
    /// </summary>
    int linewidth = 2;
    int handlewidth = 6;
    readonly ZoomThumb parent;
    /// <summary>
    /// Undo group opened when a press lands on the rectangle and disposed on mouse up; null
    /// otherwise.
    /// </summary>
    IUndoGroup zoomhistory;

    public ZoomRect(ZoomThumb parent)
    {
        this.parent = parent;
    }

    float GetRatio()
    {
        return parent.GetRatio();
    }

    /// <summary>
    /// Zoom location converted to thumbnail pixels, recomputed on each access so it follows any
    /// change made through SlideZoomLocation.
    /// </summary>
    RectangleF ThumbRect
    {
        get
        {
            float ratio = GetRatio();
            return ThumbRectFromZoomBounds(parent.ParentZoomPan.SlideZoomLocation, ratio, parent.ImageRect);
        }
    }

    /// <summary>
    /// Clamps a slide-coordinate rectangle to the slide: origin at least 0, size at most the slide
    /// size, then shifted left or up if it overhangs. Example on a 960 by 540 slide: X 900 with
    /// Width 200 has Right 1100, so X becomes 760.
    /// </summary>
    RectangleF ValidateRect(RectangleF tryRect)
    {
        SizeF slidesize = parent.SourceSize;
        if (tryRect.X < 0)
        {
            tryRect.X = 0;
        }
        if (tryRect.Y < 0)
        {
            tryRect.Y = 0;
        }
        if (tryRect.Width > slidesize.Width)
        {
            tryRect.Width = slidesize.Width;
        }
        if (tryRect.Height > slidesize.Height)
        {
            tryRect.Height = slidesize.Height;
        }
        if (tryRect.Right > slidesize.Width)
        {
            tryRect.X = slidesize.Width - tryRect.Width;
        }
        if (tryRect.Bottom > slidesize.Height)
        {
            tryRect.Y = slidesize.Height - tryRect.Height;
        }
        return tryRect;
    }

    public void OnMouseMove(MouseEventArgs e)
    {
        // Cursor feedback runs on every move, pressed or not: a diagonal cursor over a handle, a
        // move cursor elsewhere inside, and the default cursor outside.
        var location = e.Location;
        if (ThumbRect.Contains(location))
        {
            if (TL.Contains(location))
            {
                parent.Cursor = Cursors.SizeNWSE;
            }

            else if (TR.Contains(location))
            {
                parent.Cursor = Cursors.SizeNESW;
            }

            else if (BL.Contains(location))
            {
                parent.Cursor = Cursors.SizeNESW;
            }
            else if (BR.Contains(location))
            {
                parent.Cursor = Cursors.SizeNWSE;
            }

            else
            {
                parent.Cursor = Cursors.SizeAll;
            }
        }
        else
        {
            parent.Cursor = Cursors.Default;
        }
        float ratio = GetRatio();
        // Thumbnail pixel deltas become slide units by dividing by the ratio; at a ratio of 0.25,
        // a 10 pixel move is 40 slide units.
        float movex = (e.Location.X - dragpoint.X) / ratio;
        float movey = (e.Location.Y - dragpoint.Y) / ratio;
        // For a whole-rectangle drag, both the base rectangle and dragpoint advance each event, so
        // movement accumulates step by step; corner drags keep the press-time base and apply the
        // total delta since the press.
        if (draghandle == DragHandle.Center)
        {
            sliderectonmousedown = parent.ParentZoomPan.SlideZoomLocation;
        }
        RectangleF onmousedownrect = sliderectonmousedown;
        RectangleF localdragrect = onmousedownrect;
        if (draghandle == DragHandle.Center)
        {
            localdragrect.X += movex;
            localdragrect.Y += movey;
            dragpoint = e.Location;
        }
        else if (draghandle == DragHandle.TL)
        {
            // Top-left: the right and bottom edges stay fixed; width follows the mouse, height
            // comes from the aspect-correct size for that width, and Y is reset so the bottom
            // stays put.
            localdragrect.X += movex;
            localdragrect.Width = onmousedownrect.Right - localdragrect.X;
            SizeF newsize = parent.GetProperAspectSize(localdragrect.Size, true);
            localdragrect.Height = newsize.Height;
            localdragrect.Y = onmousedownrect.Bottom - localdragrect.Height;
            parent.Cursor = Cursors.SizeNWSE;
        }
        else if (draghandle == DragHandle.TR)
        {
            // Top-right: the left and bottom edges stay fixed.
            localdragrect.Width += movex;
            SizeF newsize = parent.GetProperAspectSize(localdragrect.Size, true);
            localdragrect.Height = newsize.Height;
            localdragrect.Y = onmousedownrect.Bottom - localdragrect.Height;
            parent.Cursor = Cursors.SizeNESW;
        }
        else if (draghandle == DragHandle.BL)
        {
            // Bottom-left: the right and top edges stay fixed.
            localdragrect.X += movex;
            localdragrect.Width = onmousedownrect.Right - localdragrect.X;
            SizeF newsize = parent.GetProperAspectSize(localdragrect.Size, true);
            localdragrect.Height = newsize.Height;
            localdragrect.Y = onmousedownrect.Y;
            parent.Cursor = Cursors.SizeNESW;
        }
        else if (draghandle == DragHandle.BR)
        {
            // Bottom-right: the top-left corner stays fixed and only width and height change.
            localdragrect.Width += movex;
            localdragrect.Height = parent.GetProperAspectSize(localdragrect.Size, true).Height;
            parent.Cursor = Cursors.SizeNWSE;
        }
        // Dragging a handle past the opposite edge gives a zero or negative size; that move is
        // ignored and the last valid rectangle remains.
        if (localdragrect.Width <= 0 || localdragrect.Height <= 0)
        {
            return;
        }
        localdragrect = ValidateRect(localdragrect);
        // Only a real change is written back, repainted and reported to the parent.
        if (localdragrect != onmousedownrect)
        {
            parent.ParentZoomPan.SlideZoomLocation = localdragrect;
            parent.Refresh();
            parent.OnZoomRectMoved();
        }
    }

    public void OnMouseDown(MouseEventArgs e)
    {
        // Cleared first so that a press outside the rectangle leaves no undo group for OnMouseUp
        // to dispose.
        zoomhistory = null;
        if (ThumbRect.Contains(e.Location))
        {
            // Opens an undo group on the slide's undo manager, passing the stage's Invalidate; the
            // group stays open until OnMouseUp.
            zoomhistory = parent.ParentZoomPan.Slide.UndoManager.BeginUndoGrouping(Resources.MoveZoom, parent.ParentZoomPan.Stage.Invalidate);
            dragpoint = e.Location; // this point is used for calculating deltas.
            sliderectonmousedown = parent.ParentZoomPan.SlideZoomLocation;
            dragoffset = new Point(e.Location.X - (int)ThumbRect.X, e.Location.Y - (int)ThumbRect.Y);
            dragstartrect = new Rectangle(new Point((int)ThumbRect.Location.X, (int)ThumbRect.Location.Y), ThumbRect.Size.ToSize());
            // Handles are tested before the body, in TL, TR, BL, BR order, so where small handles
            // overlap the earlier one wins; any other point inside the rectangle starts a move.
            if (TL.Contains(e.Location))
            {
                draghandle = DragHandle.TL;
            }
            else if (TR.Contains(e.Location))
            {
                draghandle = DragHandle.TR;
            }
            else if (BL.Contains(e.Location))
            {
                draghandle = DragHandle.BL;
            }
            else if (BR.Contains(e.Location))
            {
                draghandle = DragHandle.BR;
            }
            else
            {
                draghandle = DragHandle.Center;
            }
            parent.OnZoomRectMouseDown();
        }
    }

    public void OnMouseUp(MouseEventArgs e)
    {
        // Disposes the group from OnMouseDown, if any, and resets the handle so later moves no
        // longer drag.
        zoomhistory?.Dispose();
        zoomhistory = null;
        draghandle = DragHandle.None;
        // first deselect all layers.
        if (parent.ParentZoomPan.Slide.CurrentZoomPan != null)
        {
            // When a current zoom pan exists, every shape layer is deselected, then among the zoom
            // pan's contexts only the current one is selected; ToArray snapshots each collection
            // before it is iterated.
            foreach (var shape in parent.ParentZoomPan.Slide.Shapes)
            {
                foreach (var context in shape.TimeLayerContexts.ToArray())
                {
                    context.Layer.Deselect(global::Zaldaren.Drawing.Imaging.SelectionReason.MouseUp);
                }
            }
            foreach (var context in parent.ParentZoomPan.Slide.CurrentZoomPan.Time.TimeLayerContexts.ToArray())
            {
                if (context == parent.ParentZoomPan.Slide.CurrentZoomPan)
                {
                    context.Layer.Select(global::Zaldaren.Drawing.Imaging.SelectionReason.MouseUp);
                }
                else
                {
                    context.Layer.Deselect(global::Zaldaren.Drawing.Imaging.SelectionReason.MouseUp);
                }
            }
        }
        parent.OnZoomRectMouseUp();
        // Invalidating the timeline with its children makes it repaint to show the new selection
        // and location.
        parent.ParentZoomPan.SlideView.Timeline.Invalidate(true);
    }

    public void Paint(Graphics g)
    {
        // Lime while the thumb is enabled, gray while it is disabled.
        var penclr = Color.Lime;
        if (!parent.IsEnabled)
        {
            penclr = Color.Gray;
        }
        using (Pen pen = new Pen(penclr, linewidth))
        {
            // Handles and outline are both skipped when the rectangle is 3 pixels or less in
            // either dimension; the handles are filled first and the outline is drawn over them.
            if (ThumbRect.Width > 3 && ThumbRect.Height > 3)
            {
                using (Brush brush = new SolidBrush(Color.Black))
                {
                    g.FillRectangle(brush, TL);
                    g.FillRectangle(brush, TR);
                    g.FillRectangle(brush, BL);
                    g.FillRectangle(brush, BR);
                }
                var draw = DrawRectFromZoomBounds(parent.ParentZoomPan.SlideZoomLocation, GetRatio(), parent.ImageRect, linewidth);
                g.DrawRectangle(pen, draw);
            }
        }
    }

    /// <summary>
    /// Rounds the thumb rectangle and insets it for a pen of lineWidth: X moves right by 1, width
    /// shrinks by lineWidth and height by lineWidth minus 1. Example: thumb (10, 20, 100, 56) with
    /// line width 2 gives (11, 20, 98, 55). ZoomThumb also uses it to draw the other zoom pans.
    /// </summary>
    public static Rectangle DrawRectFromZoomBounds(RectangleF zoomBounds, float ratio, RectangleF imageRect, int lineWidth)
    {
        RectangleF thumb = ThumbRectFromZoomBounds(zoomBounds, ratio, imageRect);
        return new Rectangle((int)System.Math.Round(thumb.X) + 1, (int)System.Math.Round(thumb.Y), (int)System.Math.Round(thumb.Width) - lineWidth, (int)System.Math.Round((float)(thumb.Height)) - lineWidth + 1);
    }

    /// <summary>
    /// Scales slide coordinates by the ratio, then offsets them by the image's top-left corner.
    /// Example: bounds (100, 50, 400, 225) at ratio 0.25 with the image at (20, 10) give (45, 22.5,
    /// 100, 56.25).
    /// </summary>
    static RectangleF ThumbRectFromZoomBounds(RectangleF zoomBounds, float ratio, RectangleF imageRect)
    {
        return new RectangleF(zoomBounds.X * ratio + imageRect.Left, zoomBounds.Y * ratio + imageRect.Top, zoomBounds.Width * ratio, zoomBounds.Height * ratio);
    }

    /// <summary>
    /// Each handle is a handlewidth square inside one corner of the truncated thumb rectangle,
    /// recomputed from ThumbRect on every access.
    /// </summary>
    Rectangle TL => new Rectangle((int)ThumbRect.X, (int)ThumbRect.Y, handlewidth, handlewidth);

    Rectangle TR => new Rectangle((int)ThumbRect.X + (int)ThumbRect.Width - handlewidth, (int)ThumbRect.Y, handlewidth, handlewidth);

    Rectangle BL => new Rectangle((int)ThumbRect.X, (int)ThumbRect.Y + (int)ThumbRect.Height - handlewidth, handlewidth, handlewidth);

    Rectangle BR => new Rectangle((int)ThumbRect.X + (int)ThumbRect.Width - handlewidth, (int)ThumbRect.Y + (int)ThumbRect.Height - handlewidth, handlewidth, handlewidth);
}
