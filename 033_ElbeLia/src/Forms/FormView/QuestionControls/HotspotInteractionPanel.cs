using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Runtime.InteropServices;
using ElbeLia.Forms.FormView.GridListTranslators;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Shared;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace ElbeLia.Forms.FormView.QuestionControls;

/// <summary>
/// Panel that allows you to create hotspots on top of an image.
/// </summary>
[ToolboxItem(false)]
internal sealed class HotspotInteractionPanel : Panel
{
    #region Fields

    private Rectangle bl = Rectangle.Empty;
    private Rectangle br = Rectangle.Empty;
    private HotspotCreateMode createmode;
    private Point currentpoint = Point.Empty;
    private Point downpoint = Point.Empty;
    private Point dragpoint = Point.Empty;
    private HotspotQuestionHotspotControl? parentcontrol;
    private string selectedchoiceid = string.Empty;
    private Handles selectedHandle;
    private Rectangle movesizerect = Rectangle.Empty;
    private Rectangle tl = Rectangle.Empty;
    private Rectangle tr = Rectangle.Empty;
    private Rectangle imagerect = Rectangle.Empty;
    private Point transformeddragpoint = Point.Empty;

    private readonly List<Point> freeformpoints = new();

    private bool creatingfreeform;

    #endregion

    public HotspotInteractionPanel()
    {
        // User painting with double buffering avoids flicker, since OnPaint redraws the image and
        // every hotspot on each Invalidate.
        SetStyle(ControlStyles.UserPaint, true);
        SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        SetStyle(ControlStyles.DoubleBuffer, true);
    }

    public void BeginCreateMode(HotspotCreateMode mode)
    {
        Focus();

        Cursor = Cursors.Cross;
        createmode = mode;
    }

    /// <summary>
    /// Creates a hotspot, drawing it as taking up half the image at the center.
    /// </summary>
    /// <param name="type">Hotspot type to create.</param>
    public void CreateHotspot(HotspotType type)
    {
        bool correct = GetNewHotspotCorrect();
        // The new hotspot is centred and takes half the image's width and height. For example, a
        // 400x300 image gives a 200x150 rect at (100,75).
        Point centre = new(imagerect.Left + imagerect.Width / 2, imagerect.Top + imagerect.Height / 2);
        Size size = new(imagerect.Width / 2, imagerect.Height / 2);
        Rectangle rect = new(centre.X - size.Width / 2, centre.Y - size.Height / 2, size.Width, size.Height);
        RectangleF psrect = PctRectFromRect(rect);

        GridListChoiceTranslator choice;
        using (InteractionData.UndoManager.BeginUndoGrouping(ElbeLia.Properties.Resources.AddHotspot, null))
        {
            QuestionControlBase.EnsureRootSlide();
            // One group list item to enclose both sides of the indirect edit
            choice = ParentControl.ParentControl.InteractionData.AddHotspotItem(correct, type, psrect);
            choice.CommitHotspotItem();
        }
        ParentControl.ParentControl.InteractionData.NotifyAddComplete(choice);
        ParentControl.HotspotControl.UpdateControls(false);
    }

    /// <summary>
    /// In free form, get whether the next hotspot created must be correct.
    /// </summary>
    /// <returns>Whether or not the next hotspot will be correct.</returns>
    private bool GetNewHotspotCorrect()
    {
        // Only free-form hotspot interactions decide correctness through NewChoiceIsCorrect. Every
        // other interaction makes new hotspots correct.
        IFreeFormHotspotInteractionShape? iff = InteractionData.Interaction as IFreeFormHotspotInteractionShape;
        return (iff == null) || iff.NewChoiceIsCorrect;
    }

    /// <summary>
    /// Converts the chosen creation mode into a hotspot.
    /// </summary>
    private void CommitCreateMode()
    {
        if (createmode != HotspotCreateMode.None)
        {
            bool correct = GetNewHotspotCorrect();

            Rectangle rect = GetCurrentRect();
            HotspotType hotspottype = GetCurrentType();

            if (hotspottype == HotspotType.Freeform)
            {
                rect = GetFreeformRect(freeformpoints);
            }
            else
            {
                // A click with little or no drag still creates a visible hotspot: anything under
                // 5px in both directions becomes 20x20 at the press point.
                if (rect.Width < 5 && rect.Height < 5)
                {
                    rect.Width = 20;
                    rect.Height = 20;
                }
            }

            RectangleF psrect = PctRectFromRect(rect);

            GridListChoiceTranslator choice;
            using (IUndoGroup group = InteractionData.UndoManager.BeginUndoGrouping(ElbeLia.Properties.Resources.CreateHotspot, null))
            {
                choice = InteractionData.AddHotspotItem(correct, hotspottype, psrect);
                InteractionData.NotifyAddComplete(choice);
                if (createmode == HotspotCreateMode.Freeform)
                {
                    // close the path with the first point
                    freeformpoints.Add(freeformpoints[0]);
                    choice.HotspotPoints = new List<Point>(freeformpoints);
                    freeformpoints.Clear();
                }

                // The shapes are added to the open undo group, so the added item and its later
                // point and commit changes undo as one step.
                group.Add(InteractionData.Interaction.Shapes);
                choice.CommitHotspotItem();
            }

            Cursor = Cursors.Default;
            createmode = HotspotCreateMode.None;
            SelectedChoice = choice;

            movesizerect = rect;
            ParentControl.HotspotControl.UpdateControls(false);
        }
    }

    /// <summary>
    /// Gets the hotspot type that will be created.
    /// </summary>
    /// <returns>Type of hotspot.</returns>
    private HotspotType GetCurrentType()
    {
        HotspotType type = HotspotType.Oval;
        if (createmode == HotspotCreateMode.Rectangle)
        {
            type = HotspotType.Rectangle;
        }
        else if (createmode == HotspotCreateMode.Freeform)
        {
            type = HotspotType.Freeform;
        }

        return type;
    }

    /// <summary>
    /// Gets the coordinates of the current creation state.
    /// </summary>
    /// <returns>Rectangle for mouse coordinates.</returns>
    private Rectangle GetCurrentRect()
    {
        // Point.Empty is the "no mouse down" marker, so a press at (0,0) produces no preview rect.
        if (downpoint == Point.Empty)
        {
            return Rectangle.Empty;
        }

        Size size = new(currentpoint.X - downpoint.X, currentpoint.Y - downpoint.Y);
        Rectangle rect = new Rectangle(downpoint, size).NormalizeRectangle();

        ValidateRect(ref rect);

        return rect;
    }

    /// <summary>
    /// Gets the rectangle that represents the bounds of the freeform path.
    /// </summary>
    /// <param name="points">Point list to get bounds of.</param>
    /// <returns>Rectangle of bounds.</returns>
    private Rectangle GetFreeformRect(List<Point> points)
    {
        Rectangle rect = Rectangle.Empty;
        if (points.Count > 0)
        {
            Point pt = points[0];
            int minx = pt.X;
            int maxx = pt.X;
            int miny = pt.Y;
            int maxy = pt.Y;

            foreach (Point p in points)
            {
                if (p.X < minx)
                {
                    minx = p.X;
                }

                if (p.X > maxx)
                {
                    maxx = p.X;
                }

                if (p.Y < miny)
                {
                    miny = p.Y;
                }

                if (p.Y > maxy)
                {
                    maxy = p.Y;
                }
            }

            rect = new Rectangle(minx, miny, maxx - minx, maxy - miny);
        }

        return rect;
    }

    /// <summary>
    /// Occurs when the painting of the image and underlying hotspots is complete.
    /// </summary>
    public event EventHandler PaintComplete;

    /// <summary>
    /// Converts the current move/resize operation to a point change in the current hotspot.
    /// </summary>
    private void CommitMoveResize()
    {
        GridListChoiceTranslator? choice = SelectedChoice;
        // Point.Empty also marks "no drag". A grab exactly at the rect's top-left pixel gives an
        // offset of (0,0) and is treated the same as no drag.
        if (choice != null && dragpoint != Point.Empty)
        {
            // The rect is normalised because a handle dragged past the opposite edge leaves a
            // negative width or height.
            choice.HotspotPctRectangle = PctRectFromRect(movesizerect).NormalizeRectangle();
        }

        movesizerect = Rectangle.Empty;
        dragpoint = Point.Empty;
    }

    private Rectangle TransformRect(Matrix matrix, Rectangle r)
    {
        int cx = r.Left + (r.Width / 2);
        int cy = r.Top + (r.Height / 2);
        // Only the centre is transformed and the size is kept, so the result is an axis-aligned
        // box around the rotated centre.
        Point[] points = { new(cx, cy) };

        matrix.TransformPoints(points);

        return new Rectangle(points[0].X - r.Width / 2, points[0].Y - r.Height / 2, r.Width, r.Height);
    }

    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
        // Delete and Backspace are both passed to the parent. Base processing still runs, so the
        // key is not consumed here.
        if (keyData == Keys.Delete || keyData == Keys.Back)
        {
            ParentControl.NotifyDeletePressed();
        }

        return base.ProcessCmdKey(ref msg, keyData);
    }

    /// <summary>
    /// Gets or sets the currently selected rectangle.
    /// </summary>
    public GridListChoiceTranslator? SelectedChoice
    {
        get
        {
            if (InteractionData != null)
            {
                foreach (IGridListItem item in InteractionData.GridListItems)
                {
                    // Selection is held by ID and looked up each time, so it survives item lists
                    // being rebuilt and turns null once the item is gone.
                    if (item.ID == selectedchoiceid)
                    {
                        return item as GridListChoiceTranslator;
                    }
                }
            }

            return null;
        }

        set
        {
            if (value != null)
            {
                // Setting a selection resets the move/resize rect to the chosen item's stored
                // position.
                movesizerect = RectFromPctRect(value.HotspotPctRectangle);
                selectedchoiceid = value.ID;
            }
            else
            {
                selectedchoiceid = string.Empty;
            }

            Invalidate();
        }
    }

    private Point TransformMousePoint(GridListChoiceTranslator choice, Rectangle rect, Point mousePoint)
    {
        using (Matrix matrix = new())
        {
            // The mouse is rotated by the opposite angle about the shape centre, so hit tests can
            // use the unrotated rect. A point inside the drawn rotated shape lands inside rect.
            matrix.RotateAt(-choice.HotspotRotation, rect.CenterPt());

            Point[] mousep = { mousePoint };
            matrix.TransformPoints(mousep);

            return mousep[0];
        }
    }

    #region Win32 Overrides

    protected override void OnLeave(EventArgs e)
    {
        base.OnLeave(e);

        // createmode is reset before CommitCreateMode, so that call does nothing and a half-drawn
        // shape is dropped when focus leaves. Only a pending move/resize is committed.
        Cursor = Cursors.Default;
        createmode = HotspotCreateMode.None;
        CommitCreateMode();
        CommitMoveResize();
        creatingfreeform = false;
        freeformpoints.Clear();
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        base.OnMouseDown(e);

        Focus();

        downpoint = e.Location;
        currentpoint = downpoint;

        dragpoint = Point.Empty;

        if (createmode == HotspotCreateMode.None)
        {
            //
            // Get Handle for next operation
            //
            bool checkforothershape = false;

            //
            // If we have a selected shape, check to see if we hit a corner
            // first. In this case current hot spot is selected
            //
            GridListChoiceTranslator? choice = SelectedChoice;

            if (choice != null)
            {
                Rectangle rect = RectFromPctRect(choice.HotspotPctRectangle);
                Point checkpoint = TransformMousePoint(choice, rect, e.Location);

                // The handle rects come from the last paint, already in rotated screen space, so
                // they are tested against the raw mouse location, not the transformed point.
                if (rect.Contains(checkpoint) || tl.Contains(e.Location) || tr.Contains(e.Location) || br.Contains(e.Location) || bl.Contains(e.Location))
                {
                    checkforothershape = true;
                }
            }

            //
            // If we didn't hit a child of the currently selected shape,
            // check to see if we hit another shape
            //
            if (!checkforothershape)
            {
                foreach (IGridListItem item in InteractionData.GridListItems)
                {
                    if (item is GridListChoiceTranslator translator)
                    {
                        Rectangle rect = RectFromPctRect(translator.HotspotPctRectangle);
                        Point checkpoint = TransformMousePoint(translator, rect, e.Location);

                        if (rect.Contains(checkpoint))
                        {
                            // If we switch selected shapes we will re-render
                            // If we don't we will not render and save some time
                            bool shouldrender = choice != translator;

                            SelectedChoice = translator;
                            choice = translator;
                            // dragpoint is kept in screen space for unrotated moves.
                            // transformeddragpoint holds the same grab offset in the unrotated
                            // frame, for resizing rotated shapes.
                            dragpoint = new Point(e.X - rect.X, e.Y - rect.Y);
                            transformeddragpoint = new Point(checkpoint.X - rect.X, checkpoint.Y - rect.Y);

                            movesizerect = rect;

                            Invalidate();

                            if (shouldrender)
                            {
                                ParentControl.NotifySelectedChoiceChanged();
                            }

                            break;
                        }
                    }
                }
            }

            //
            // After we have our final selected shape, check for handles or move.
            //
            if (choice != null)
            {
                //Reset the state size rect to use for subsequent mouse moves
                movesizerect = RectFromPctRect(choice.HotspotPctRectangle);

                // Need to get the rotational offset of the item according to where the mouse is relative to the rotated item
                using Matrix matrix = new();

                matrix.RotateAt(-choice.HotspotRotation, movesizerect.CenterPt());

                Point[] mousep = { e.Location };
                matrix.TransformPoints(mousep);

                dragpoint = new Point(e.X - movesizerect.X, e.Y - movesizerect.Y);
                transformeddragpoint = new Point(mousep[0].X - movesizerect.X, mousep[0].Y - movesizerect.Y);

                if (tl.Contains(e.Location))
                {
                    selectedHandle = Handles.Tl;
                }
                else if (tr.Contains(e.Location))
                {
                    selectedHandle = Handles.Tr;
                }
                else if (br.Contains(e.Location))
                {
                    selectedHandle = Handles.Br;
                }
                else if (bl.Contains(e.Location))
                {
                    selectedHandle = Handles.Bl;
                }
                else
                {
                    selectedHandle = Handles.None;

                    // A click outside the selected shape's body and handles clears dragpoint. The
                    // move branch in OnMouseMove is then skipped and nothing is committed on mouse
                    // up.
                    if (!movesizerect.Contains(mousep[0]))
                    {
                        dragpoint = Point.Empty;
                    }
                }
            }
        }
        else
        {
            if (createmode == HotspotCreateMode.Freeform)
            {
                // Each click adds a vertex, and mouse-up does not commit while creatingfreeform is
                // set. The shape is finished by clicking near the first point or by double-click.
                if (!creatingfreeform)
                {
                    freeformpoints.Clear();
                    freeformpoints.Add(downpoint);
                    creatingfreeform = true;
                }
                else
                {
                    freeformpoints.Add(downpoint);
                }

                // More than two points are needed because the first click always lies near the
                // start itself.
                if (freeformpoints.Count > 2 && IsCloseToStart(downpoint))
                {
                    creatingfreeform = false;
                    CommitCreateMode();
                }
            }
        }
    }

    /// <summary>
    /// If the point is within 2px of the start of a freeform shape return true.
    /// </summary>
    /// <param name="pt">Point to test.</param>
    /// <returns>Whether or not it is close.</returns>
    private bool IsCloseToStart(Point pt)
    {
        if (freeformpoints.Count > 0)
        {
            // A 5x5 box centred on the start point: a click up to 2px away on each axis counts as
            // closing the shape.
            Rectangle rect = new(freeformpoints[0].X - 2, freeformpoints[0].Y - 2, 5, 5);
            if (rect.Contains(pt))
            {
                return true;
            }
        }

        return false;
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);

        currentpoint = e.Location;

        if (createmode != HotspotCreateMode.None)
        {
            // e.Location is client-relative, so it is tested against the client rectangle.
            if (ClientRectangle.Contains(e.Location))
            {
                if (downpoint != Point.Empty)
                {
                    if (createmode == HotspotCreateMode.Freeform && e.Button == MouseButtons.Left)
                    {
                        // Dragging with the left button held records every mouse position, giving
                        // a drawn outline alongside the click-per-vertex input.
                        freeformpoints.Add(currentpoint);
                    }

                    Invalidate();
                }

                return;
            }
        }

        if (createmode == HotspotCreateMode.None)
        {
            GridListChoiceTranslator? choice = SelectedChoice;

            if (selectedHandle != Handles.None)
            {
                // choice is not null-checked here. This relies on a handle only being set when a
                // shape is selected.
                Rectangle rect = RectFromPctRect(choice.HotspotPctRectangle);

                Point transformedMouseloc = TransformMousePoint(choice, rect, e.Location);

                // Need to distinguish horizontal handling vs vertical handling
                float rotation = choice.HotspotRotation;

                if (selectedHandle == Handles.Tl)
                {
                    if (rotation == 0)
                    {
                        // Width must be worked out from the old X before X is moved. Swapping
                        // these two lines would compute the width from the new left edge.
                        movesizerect.Width = rect.Right - e.X + dragpoint.X;
                        movesizerect.X = e.X - dragpoint.X;

                        movesizerect.Height = rect.Bottom - e.Y + dragpoint.Y;
                        movesizerect.Y = e.Y - dragpoint.Y;
                    }
                    else
                    {
                        movesizerect.Width = rect.Right - transformedMouseloc.X + transformeddragpoint.X;
                        movesizerect.Height = rect.Bottom - transformedMouseloc.Y + transformeddragpoint.Y;

                        Point rectCenterPoint = rect.CenterPt();
                        Point movesizerectCenterPoint = movesizerect.CenterPt();
                        // A rotated shape turns about its own centre, so changing Width/Height
                        // moves the corners on screen. The corner opposite the dragged handle is
                        // rotated before and after the change, and the rect is shifted by the
                        // difference so that corner stays fixed.
                        Point originalBottomRight = new Point(rect.Right, rect.Bottom).RotatePoint(rectCenterPoint, choice.HotspotRotation);
                        Point transformedBottomRight = new Point(movesizerect.Right, movesizerect.Bottom).RotatePoint(movesizerectCenterPoint, choice.HotspotRotation);

                        int deltaX = transformedBottomRight.X - originalBottomRight.X;
                        movesizerect.X -= deltaX;

                        int deltaY = transformedBottomRight.Y - originalBottomRight.Y;
                        movesizerect.Y -= deltaY;
                    }
                }
                else if (selectedHandle == Handles.Tr)
                {
                    if (rotation == 0)
                    {
                        // Here dragpoint.X is the offset from the rect's left edge, so dragpoint.X
                        // - rect.Width is the offset from the right edge. For example, with Left =
                        // 50, Width = 100, a grab at x = 148 gives dragpoint.X = 98. Moving to x =
                        // 160 gives 160 - (98 - 100) - 50 = 112.
                        movesizerect.Width = e.X - (dragpoint.X - rect.Width) - rect.Left;

                        movesizerect.Height = rect.Bottom - e.Y + dragpoint.Y;
                        movesizerect.Y = e.Y - dragpoint.Y;
                    }
                    else
                    {
                        movesizerect.Width = transformedMouseloc.X - (transformeddragpoint.X - rect.Width) - rect.Left;
                        movesizerect.Height = rect.Bottom - transformedMouseloc.Y + transformeddragpoint.Y;

                        Point rectCenterPoint = rect.CenterPt();
                        Point movesizerectCenterPoint = movesizerect.CenterPt();
                        Point originalBottomLeft = new Point(rect.X, rect.Bottom).RotatePoint(rectCenterPoint, choice.HotspotRotation);
                        Point transformedBottomLeft = new Point(movesizerect.X, movesizerect.Bottom).RotatePoint(movesizerectCenterPoint, choice.HotspotRotation);

                        int deltaX = transformedBottomLeft.X - originalBottomLeft.X;
                        movesizerect.X -= deltaX;

                        int deltaY = transformedBottomLeft.Y - originalBottomLeft.Y;
                        movesizerect.Y -= deltaY;
                    }
                }
                else if (selectedHandle == Handles.Bl)
                {
                    if (rotation == 0)
                    {
                        movesizerect.Width = rect.Right - e.X + dragpoint.X;
                        movesizerect.X = e.X - dragpoint.X;
                        movesizerect.Height = e.Y - (dragpoint.Y - rect.Height) - rect.Top;
                    }
                    else
                    {
                        movesizerect.Width = rect.Right - transformedMouseloc.X + transformeddragpoint.X;
                        movesizerect.X = transformedMouseloc.X - dragpoint.X;
                        movesizerect.Height = transformedMouseloc.Y - (transformeddragpoint.Y - rect.Height) - rect.Top;

                        Point rectCenterPoint = rect.CenterPt();
                        Point movesizerectCenterPoint = movesizerect.CenterPt();
                        Point originalTopRight = new Point(rect.Right, rect.Top).RotatePoint(rectCenterPoint, choice.HotspotRotation);
                        Point transformedTopRight = new Point(movesizerect.Right, movesizerect.Top).RotatePoint(movesizerectCenterPoint, choice.HotspotRotation);

                        int deltaX = transformedTopRight.X - originalTopRight.X;
                        movesizerect.X -= deltaX;

                        int deltaY = transformedTopRight.Y - originalTopRight.Y;
                        movesizerect.Y -= deltaY;
                    }
                }
                else if (selectedHandle == Handles.Br)
                {
                    if (rotation == 0)
                    {
                        movesizerect.Width = e.X - (dragpoint.X - rect.Width) - rect.Left;
                        movesizerect.Height = rect.Bottom - e.Y - dragpoint.Y;
                        // The second assignment replaces the first, so Height depends only on the
                        // bottom-edge formula.
                        movesizerect.Height = e.Y - (dragpoint.Y - rect.Height) - rect.Top;
                    }
                    else
                    {
                        movesizerect.Width = transformedMouseloc.X - (transformeddragpoint.X - rect.Width) - rect.Left;
                        movesizerect.Height = transformedMouseloc.Y - (transformeddragpoint.Y - rect.Height) - rect.Top;

                        // Need to build and transform the before and after X and Y points to calculate how for X and Y it should change based on rotation after resize has occurred
                        Point rectCenterPoint = rect.CenterPt();
                        Point movesizerectCenterPoint = movesizerect.CenterPt();
                        Point originalTopLeft = rect.Location.RotatePoint(rectCenterPoint, choice.HotspotRotation);
                        Point transformedTopLeft = movesizerect.Location.RotatePoint(movesizerectCenterPoint, choice.HotspotRotation);

                        int deltaX = transformedTopLeft.X - originalTopLeft.X;
                        movesizerect.X -= deltaX;

                        int deltaY = transformedTopLeft.Y - originalTopLeft.Y;
                        movesizerect.Y -= deltaY;
                    }
                }

                Invalidate();
            }
            else
            {
                if (dragpoint != Point.Empty)
                {
                    movesizerect.X = e.X - dragpoint.X;
                    movesizerect.Y = e.Y - dragpoint.Y;

                    ValidateRect(ref movesizerect);

                    Invalidate();
                }
            }

            if (choice != null)
            {
                Rectangle rect = RectFromPctRect(choice.HotspotPctRectangle);
                // While dragging, the cursor test uses the live rect instead of the stored one, so
                // the cursor matches what is drawn.
                if (movesizerect != Rectangle.Empty)
                {
                    rect = movesizerect;
                }

                Point checkpoint = TransformMousePoint(choice, rect, e.Location);

                if (tl.Contains(e.Location))
                {
                    Cursor = Cursors.SizeNWSE;
                }
                else if (tr.Contains(e.Location))
                {
                    Cursor = Cursors.SizeNESW;
                }
                else if (br.Contains(e.Location))
                {
                    Cursor = Cursors.SizeNWSE;
                }
                else if (bl.Contains(e.Location))
                {
                    Cursor = Cursors.SizeNESW;
                }
                else if (rect.Contains(checkpoint))
                {
                    Cursor = Cursors.SizeAll;
                }
                else
                {
                    Cursor = Cursors.Default;
                }
            }
        }
    }

    /// <summary>
    /// Gets the 'as drawn' image rectangle.
    /// </summary>
    public Rectangle ImageRect => imagerect;

    /// <summary>
    /// Validates a rectangle makes sense in terms of dimensions.
    /// </summary>
    /// <param name="rect">Rectangle to validate.</param>
    private void ValidateRect(ref Rectangle rect)
    {
        //
        // Don't allow the rect to go outside of the drawn area.
        // Should the user want that, they will change the size of the panel
        // by moving the splitter bar.
        //
        if (!imagerect.Contains(rect))
        {
            if (rect.Height > imagerect.Height)
            {
                rect.Height = imagerect.Height;
            }

            if (rect.Width > imagerect.Width)
            {
                rect.Width = imagerect.Width;
            }

            if (rect.Y < imagerect.Y)
            {
                rect.Y = imagerect.Y;
            }

            if (rect.X < imagerect.X)
            {
                rect.X = imagerect.X;
            }

            if (rect.Bottom > imagerect.Bottom)
            {
                rect.Y = imagerect.Bottom - rect.Height;
            }

            if (rect.Right > imagerect.Right)
            {
                rect.X = imagerect.Right - rect.Width;
            }
        }
    }

    /// <summary>
    /// Gets the 'as drawn' image.
    /// </summary>
    public Image? Image => ParentControl?.Image;

    protected override void OnMouseUp(MouseEventArgs e)
    {
        base.OnMouseUp(e);

        // During freeform creation a button release must not end the shape. Creation continues
        // until closed by a click near the start or a double-click.
        if (!creatingfreeform)
        {
            CommitCreateMode();
            CommitMoveResize();

            currentpoint = Point.Empty;
            downpoint = Point.Empty;
            dragpoint = Point.Empty;
            selectedHandle = Handles.None;
        }
    }

    protected override void OnDoubleClick(EventArgs e)
    {
        base.OnDoubleClick(e);

        if (creatingfreeform)
        {
            creatingfreeform = false;
        }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);

        try
        {
            if (IDE.DesignMode)
            {
                PaintComplete?.Invoke(this, EventArgs.Empty);
                return;
            }

            // draw the main image
            if (Image != null)
            {
                //Determine the size ratio of image vs panel
                CalculateImageRect(out Rectangle sourceImageRect);

                e.Graphics.DrawImage(Image, imagerect, sourceImageRect, GraphicsUnit.Pixel);

                using Pen pen = new(MetroTheme.ColorTable.GridListBorderMainColor);

                //Image rect with a border
                Rectangle imageborder = new(imagerect.Left, imagerect.Top, imagerect.Width - 1, imagerect.Height - 1);
                e.Graphics.DrawRectangle(pen, imageborder);
            }
            else
            {
                // With no image, the hotspot area is laid out from the interaction's size so
                // hotspots still have somewhere to draw.
                Rectangle prag = new(0, 0, (int)parentcontrol.HotspotControl.Interaction.Size.Width, (int)parentcontrol.HotspotControl.Interaction.Size.Height);
                imagerect = DrawingHelper.ShrinkRectangleToFit(new Rectangle(0, 0, Width, Height), prag);
            }

            //If needed, draw a overlay preview of a hot spot that is currently being drawn
            if (createmode != HotspotCreateMode.None)
            {
                HotspotType hotspottype = GetCurrentType();
                Rectangle rect = GetCurrentRect();
                // The preview colour uses the first-hotspot and survey rule, not
                // GetNewHotspotCorrect, so it can differ from the colour stored on commit.
                bool correct = (HotspotCount == 0) || InteractionData.IsSurvey;
                List<Point>? points = null;

                if (createmode == HotspotCreateMode.Freeform)
                {
                    rect = GetFreeformRect(freeformpoints);
                    points = new List<Point>(freeformpoints)
                    {
                        currentpoint // add current mouse loc for display
                    };
                }

                PaintHotspot(e.Graphics, hotspottype, rect, false, correct, points, true, 0);
            }

            //Get the underlying hot spot interaction
            List<IGridListItem> choices = new();

            foreach (IGridListItem choice in InteractionData.GridListItems)
            {
                choices.Add(choice);
            }

            // The selected hotspot is moved to the end of the list so it paints last and its
            // handles sit on top.
            if (SelectedChoice != null && choices.Contains(SelectedChoice))
            {
                choices.Remove(SelectedChoice);
                choices.Add(SelectedChoice); // place selected choice above other items
            }

            //Go through each of the Hot Spots added and draw them on the image
            foreach (IGridListItem item in choices)
            {
                if (item is GridListChoiceTranslator choice)
                {
                    Rectangle rect = RectFromPctRect(choice.HotspotPctRectangle);
                    // Only the selected hotspot uses the in-progress move/resize rect. The others
                    // are drawn from their stored percentages.
                    if (choice.ID == selectedchoiceid && movesizerect != Rectangle.Empty)
                    {
                        rect = movesizerect;
                    }

                    // Determine whether to draw a selected handle around the choice
                    bool selected = (createmode == HotspotCreateMode.None) && (choice.ID == selectedchoiceid);

                    // Get choice points
                    List<Point>? points = null;
                    if (choice.HotspotType == HotspotType.Freeform)
                    {
                        points = choice.HotspotPoints;
                    }

                    bool correct = choice.Checked || InteractionData.IsSurvey;
                    PaintHotspot(e.Graphics, choice.HotspotType, rect, selected, correct, points, false, choice.HotspotRotation);
                }
            }

            //Execute a paint complete event
            PaintComplete?.Invoke(this, EventArgs.Empty);
        }
        catch
        {
        }
    }

    #endregion

    /// <summary>
    /// Converts from image co-ordinates to local relative co-ordinates.
    /// </summary>
    /// <param name="pctRect">Image relative rectangle.</param>
    /// <returns>Local relative rectangle.</returns>
    private Rectangle RectFromPctRect(RectangleF pctRect)
    {
        // Percent rects are fractions of the drawn image. For example, X = 0.25 on a 400px-wide
        // image gives left = 100 before the image offset is added.
        float left = imagerect.Width * pctRect.X;
        float top = imagerect.Height * pctRect.Y;
        float width = imagerect.Width * pctRect.Width;
        float height = imagerect.Height * pctRect.Height;


        Rectangle convertedRect = Rectangle.Round(new RectangleF(left, top, width, height));
        convertedRect.X += imagerect.Left;
        convertedRect.Y += imagerect.Top;

        return convertedRect;
    }

    /// <summary>
    /// Converts from local relative co-ordinates to image relative co-ordinates.
    /// </summary>
    /// <param name="rect">Local rectangle.</param>
    /// <returns>Image relative rectangle.</returns>
    private RectangleF PctRectFromRect(Rectangle rect)
    {
        // imagerect must have nonzero width and height, or these divisions give infinity or NaN.
        float relativeX = (float)(rect.X - imagerect.Left) / (float)imagerect.Width;
        float relativeY = (float)(rect.Y - imagerect.Top) / (float)imagerect.Height;
        float relativeWidth = (float)rect.Width / (float)imagerect.Width;
        float relativeHeight = (float)rect.Height / (float)imagerect.Height;

        return new RectangleF(relativeX, relativeY, relativeWidth, relativeHeight);
    }

    /// <summary>
    /// Render a hotspot to the specified graphics context.
    /// </summary>
    /// <param name="g">Graphics context.</param>
    /// <param name="type">Type of hotspot.</param>
    /// <param name="rect">Display co-ordinates.</param>
    /// <param name="selected">Whether or not this shape is selected.</param>
    /// <param name="correct">Whether or not this shape is correct.</param>
    /// <param name="creating">Whether or not this shape is being created.</param>
    /// <param name="rotation">Rotation direction and amount.</param>
    private void PaintHotspot(Graphics g, HotspotType type, Rectangle rect, bool selected, bool correct, List<Point>? freeFormPoints, bool creating, float rotation)
    {
        // Empty or inverted rects are skipped, which also hides a preview before the mouse has
        // moved.
        if (rect.Height < 1 || rect.Width < 1)
        {
            return;
        }

        Color colorToUse = GridListChoiceTranslator.hotspotIncorrectColor;
        if (correct)
        {
            colorToUse = GridListChoiceTranslator.hotspotCorrectColor;
        }

        // Alpha is forced to 255 so the outline is opaque while the fill keeps the colour's own
        // alpha.
        Color lighterColor = Color.FromArgb(255, colorToUse);

        int thickness = GridListChoiceTranslator.hotspotLineThickness;
        int margin = GridListChoiceTranslator.hotspotMargin;

        using Matrix originalMatrix = g.Transform;

        // Save Graphics State Matrix to transpose shape with Rotation
        using (Matrix matrix = g.Transform)
        {
            matrix.RotateAt(rotation, rect.CenterPt());
            g.Transform = matrix;
        }

        GraphicsPath? path = null;

        // Draw outline onto the graphics context
        using Pen normalPen = new(lighterColor, thickness);
        g.SmoothingMode = SmoothingMode.HighQuality;

        if (type == HotspotType.Oval)
        {
            g.DrawEllipse(normalPen, rect);
        }
        else if (type == HotspotType.Rectangle)
        {
            g.DrawRectangle(normalPen, rect);
        }
        else
        {
            if (freeFormPoints != null && freeFormPoints.Count > 0)
            {
                List<Point> fullPointList = new(freeFormPoints);
                // While a freeform is being created the path is left open and runs to the mouse.
                // The rect is grown to include the mouse point so the scale step keeps the preview
                // under the cursor.
                if (createmode == HotspotCreateMode.Freeform && creating)
                {
                    // must have a rect at least, expand to fit can be larger
                    // Also draw to mouse position live when creating
                    // Last point follows mouse position
                    fullPointList.Add(currentpoint);

                    // Expand rect to the mouse location in case it is outside the rect.
                    if (!rect.Contains(currentpoint))
                    {
                        int maxx = rect.Right;
                        int minx = rect.Left;
                        int miny = rect.Top;
                        int maxy = rect.Bottom;

                        if (currentpoint.X < minx)
                        {
                            minx = currentpoint.X;
                        }

                        if (currentpoint.X > maxx)
                        {
                            maxx = currentpoint.X;
                        }

                        if (currentpoint.Y < miny)
                        {
                            miny = currentpoint.Y;
                        }

                        if (currentpoint.Y > maxy)
                        {
                            maxy = currentpoint.Y;
                        }

                        rect = Rectangle.FromLTRB(minx, miny, maxx, maxy);
                    }
                }
                else
                {
                    // close the path by adding the start again
                    if (fullPointList.Count > 0)
                    {
                        fullPointList.Add(fullPointList[0]);
                    }
                }

                Point[] points = fullPointList.ToArray();
                byte[] pathTypes = new byte[points.Length];

                // All lines
                for (int i = 0; i < pathTypes.Length; i++)
                {
                    pathTypes[i] = (byte)PathPointType.Line;
                }

                // The ImageBaseRect is smaller than the original rect so we need to normalize and scale
                // Create the path and scale it to image-relative rectangle
                // Because a rasterizer cannot handle co-ordinates > short.MaxValue we cannot just ask
                // to render at the display location, we need to expand it afterwards
                path = new GraphicsPath(points, pathTypes);
                // Scaling happens after the path is built because the rasterizer cannot take
                // coordinates above short.MaxValue. The raw points are mapped from their own
                // bounds onto rect, so the bounds of the drawn path match rect.
                Rectangle finalBounds = GetFreeformRect(fullPointList);
                using Matrix matrixScale = new();
                // A straight horizontal or vertical freeform line has a zero-width or zero-height
                // finalBounds, which makes this scale infinite. The outer try/catch then swallows
                // whatever fails further on.
                float scalex = (float)rect.Width / (float)finalBounds.Width;
                float scaley = (float)rect.Height / (float)finalBounds.Height;

                matrixScale.Scale(scalex, scaley);

                float translateX = rect.X;
                float translateY = rect.Y;
                // The translate is divided by the scale because Scale was applied first, so later
                // offsets are in pre-scaled units. For example, with rect.X = 100, scalex = 2 and
                // finalBounds.X = 10, the offset is 100/2 - 10 = 40, and (10 + 40) * 2 = 100.
                matrixScale.Translate((translateX / scalex) - finalBounds.X, (translateY / scaley) - finalBounds.Y);

                path.Transform(matrixScale);
                g.DrawPath(normalPen, path);
            }
        }

        // Fill in if required, unless we are in freeform and it's being created
        if ((createmode != HotspotCreateMode.Freeform) || !creating)
        {
            //
            // Filling it helps show the edges in low contrast images.
            // Could make it an option, but this makes it look nice
            //
            using Brush colorBrush = new SolidBrush(colorToUse);

            if (type == HotspotType.Oval)
            {
                Rectangle insideRect = rect;
                // The fill is inset by margin plus line thickness so it sits inside the stroke
                // without covering it.
                insideRect.Inflate(-(margin + thickness), -(margin + thickness));

                g.FillEllipse(colorBrush, insideRect);
            }
            else if (type == HotspotType.Rectangle)
            {
                Rectangle insideRect = rect;
                insideRect.Inflate(-(margin + thickness), -(margin + thickness));

                g.FillRectangle(colorBrush, insideRect);
            }
            else if (path != null)
            {
                // Path created above, need to create another path inset by the margin and thickness
                // Can't use inflate since it doesn't work for path
                RectangleF pathBounds = path.GetBounds();

                // Deflate the desired amount, not the rect which can be less
                // Use the path for the source
                RectangleF insideRect = RectangleF.FromLTRB(pathBounds.Left + (margin + thickness), pathBounds.Top + (margin + thickness), pathBounds.Right - (margin + thickness), pathBounds.Bottom - (margin + thickness));

                // Use a warp path to maintain the original source path bounds
                path.WarpPath(
                [
                    new PointF(insideRect.Left, insideRect.Top),
                    new PointF(insideRect.Right, insideRect.Top),
                    new PointF(insideRect.Left, insideRect.Bottom)
                ], pathBounds);

                // Fill the resulting path
                g.FillPath(colorBrush, path);
            }
        }

        path?.Dispose();

        //
        // If the hot spot is selected, draw handles to it
        //
        if (selected)
        {
            // The XOR outline is only drawn unrotated, because it is not drawn through the rotated
            // transform.
            if (Zaldaren.Utility.FloatingPointHelper.Equal(rotation, 0))
            {
                gdi32.DrawXORRectangle(g, rect);
            }

            using Matrix matrixn = g.Transform;
            Image hBmp = SR.GetSharedImage(SharedImages._8pxsquare_handle);
            Rectangle bmpTranslate = new(0, 0, hBmp.Width, hBmp.Height);

            // New Top Left for 'Rotated' Rect
            Rectangle ntL = new(rect.X - hBmp.Width / 2, rect.Y - hBmp.Height / 2, hBmp.Width, hBmp.Height);
            // Handle hit rects are stored in screen space: only their centres are transformed and
            // their size is kept. Mouse handling then tests them against raw mouse points.
            tl = TransformRect(matrixn, ntL);
            g.DrawImage(hBmp, ntL, bmpTranslate, GraphicsUnit.Pixel);

            // Top Right
            ntL.X = rect.Right - hBmp.Width / 2;
            tr = TransformRect(matrixn, ntL);
            g.DrawImage(hBmp, ntL, bmpTranslate, GraphicsUnit.Pixel);

            // Bottom Right
            ntL.Y = rect.Bottom - hBmp.Height / 2;
            br = TransformRect(matrixn, ntL);
            g.DrawImage(hBmp, ntL, bmpTranslate, GraphicsUnit.Pixel);

            // Bottom Left
            ntL.X = rect.Left - hBmp.Width / 2;
            bl = TransformRect(matrixn, ntL);
            g.DrawImage(hBmp, ntL, bmpTranslate, GraphicsUnit.Pixel);
        }

        g.Transform = originalMatrix;
    }

    #region Properties

    /// <summary>
    /// Gets or sets the HotspotQuestionHotspotControl control for this control.
    /// </summary>
    public HotspotQuestionHotspotControl? ParentControl
    {
        get => parentcontrol;
        set => parentcontrol = value;
    }

    private GridListInteractionTranslator InteractionData
    {
        get
        {
            // In design mode this returns null, and callers that use it without checking depend on
            // the design-mode early return in OnPaint.
            if (IDE.DesignMode)
                return null;

            return ParentControl.HotspotControl.InteractionData;
        }
    }

    private int HotspotCount
    {
        get
        {
            IGridListItem[] items = InteractionData.GridListItems;
            if (items.Length > 1)
            {
                return items.Length;
            }

            if (items.Length == 1)
            {
                // A single placeholder item counts as zero real hotspots.
                return items[0] is EmptyHotspotDisplayItem ? 0 : 1;
            }

            return 0;
        }
    }
    #endregion

    /// <summary>Calculates(and also returns) the layout of (i.e image location and size in display coordinates) for drawing image and hotspots (used in design mode)</summary>
    /// <returns>A rectangle</returns>
    internal Rectangle CalculateImageRect() => CalculateImageRect(out _);

    /// <summary>Calculates(and also returns) the layout of(i.e image location and size in display coordinates) for drawing image and hotspots</summary>
    /// <param name="sourceRect">Source rectangle (size of the image)</param>
    /// <returns>A rectangle</returns>
    private Rectangle CalculateImageRect(out Rectangle sourceRect)
    {
        // Default to control's rect
        Size sizeToUse = Size;
        // The slide's size sets the aspect ratio, so hotspot percentages line up with the slide
        // even when the image differs in size.
        if (ProjectProvider.CurrentSlide != null)
        {
            sizeToUse = ProjectProvider.CurrentSlide.Size;
        }
        else if (Image != null)
        {
            // If we don't have a slide use the image's size
            sizeToUse = Size.Truncate(Image.Size);
        }

        sourceRect = new Rectangle(0, 0, sizeToUse.Width, sizeToUse.Height);

        // The image itself which matched the size ratio of the panel
        // to the slide, or simply the image if no slide has been assigned

        imagerect = DrawingHelper.ShrinkRectangleToFit(new Rectangle(0, 0, Width, Height), sourceRect);
        // The fitted image is pinned to the panel's top-left corner, whatever position
        // ShrinkRectangleToFit returns.
        imagerect.X = 0;
        imagerect.Y = 0;

        return imagerect;
    }

    #region Enums
    private enum Handles
    {
        None,
        Tl, // Top Left
        Tr, // Top Right
        Bl, // Bottom Left
        Br, // Bottom Right
    }

    #endregion
}
