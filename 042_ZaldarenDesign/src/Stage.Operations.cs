using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Undo;

namespace Zaldaren.Design;

/// <summary>
/// The stage's operations that the commands start: aligning, distributing and sizing the selected
/// shapes, drawing a new shape (dropped as a rectangle, or drawn in segments, freehand or by
/// scribbling) and the guides' settings. Written from the commands that call them.
/// </summary>
public partial class Stage
{
    private StageOperationEventHandler addCallback;
    private StageOperationCancelEventHandler cancelCallback;
    private StageDrawStyle addDrawStyle;
    private object addCallBackData;
    private List<PointF> addPoints;

    /// <summary>
    /// The layer that holds the mouse press (the one being dragged), null when none does.
    /// </summary>
    public Layer FocusedLayer => Layers?.FocusedLayer;

    /// <summary>
    /// What aligning and distributing measure against: the slide, or the selected shapes' bounds.
    /// </summary>
    public AlignMode AlignMode { get; set; }

    /// <summary>
    /// True while a shape insertion waits for its drawing on the stage.
    /// </summary>
    public bool IsAdding => addCallback != null;

    /// <summary>
    /// How the shape being inserted is drawn (meaningful in <see cref="StageMode.Drawing"/>).
    /// </summary>
    public StageDrawStyle DrawStyle => addDrawStyle;

    private Zaldaren.Design.UI.Ribbon.Popups.Context.MotionPathContextPopup motionPathContextPopup;
    private Zaldaren.Design.UI.Ribbon.Popups.Context.ShapeMoveContextPopup moveContextPopup;

    /// <summary>The context menu of selected motion paths.</summary>
    public Zaldaren.Design.UI.Ribbon.Popups.Context.MotionPathContextPopup MotionPathContextPopup => motionPathContextPopup ??= new Zaldaren.Design.UI.Ribbon.Popups.Context.MotionPathContextPopup(this);

    /// <summary>The context menu shown while a layer is dragged.</summary>
    public Zaldaren.Design.UI.Ribbon.Popups.Context.ShapeMoveContextPopup MoveContextPopup => moveContextPopup ??= new Zaldaren.Design.UI.Ribbon.Popups.Context.ShapeMoveContextPopup(this);

    /// <summary>
    /// The context menu for the stage as it stands: the motion paths' menu while only motion paths
    /// are selected, the move menu while a layer is being dragged, else the slide's menu.
    /// </summary>
    public Zaldaren.Windows.Forms.Ribbon.RibbonMenuContextPopup ChooseContextPopup()
    {
        var selection = Slide?.SelectedShapes;
        if (selection is { Count: > 0 } && selection.All(shape => shape is Shapes.MotionPaths.IMotionPath))
        {
            return MotionPathContextPopup;
        }

        if (Layers.IsDragging && FocusedLayer is { IsMoving: true })
        {
            return MoveContextPopup;
        }

        return ContextPopup;
    }

    /// <summary>A right click (or the menu key) shows the stage's context menu at the point.</summary>
    protected override void OnContextMenu(Zaldaren.Windows.Forms.ContextMenuEventArgs e)
    {
        base.OnContextMenu(e);
        ChooseContextPopup().ShowStandalone(this, new Point(e.X, e.Y));
        e.Handled = true;
    }

    /// <summary>
    /// A copy of the points drawn so far (slide coordinates); empty before the first press.
    /// </summary>
    public PointF[] GetDrawingPointsSnapshot() => addPoints?.ToArray() ?? new PointF[0];

    /// <summary>
    /// A left click at the client point while a shape is drawn in segments: each click sets a
    /// point, a double click ends the path. False when no segment drawing is under way.
    /// </summary>
    public bool SimulateDrawingMouseClick(int x, int y, int clickCount)
    {
        if (addCallback == null || addDrawStyle != StageDrawStyle.Segments)
        {
            return false;
        }

        var e = new MouseEventArgs(MouseButtons.Left, clickCount, x, y, 0);
        if (addPoints == null)
        {
            OnMouseDown(e);
        }

        OnMouseUp(e);
        return true;
    }

    /// <summary>
    /// Aligns the selected shapes on one side or centre, or distributes them with equal space
    /// between them, against the slide (<see cref="AlignMode.Slide"/>, or a single shape) or the
    /// selection's bounds. The moves join the undo group that is open.
    /// </summary>
    public void AlignShapes(AlignDirection direction)
    {
        var shapes = FormatterContext.Shapes.Where(shape => shape.CanMove).ToList();
        if (shapes.Count == 0)
        {
            return;
        }

        var bounds = shapes.Select(shape => shape.LocationToAlign.NormalizeRectangle()).ToList();
        RectangleF reference;
        if (AlignMode == AlignMode.Slide || shapes.Count == 1)
        {
            var size = ActiveSlideBase?.Size ?? shapes[0].Slide.Size;
            reference = new RectangleF(0, 0, size.Width, size.Height);
        }
        else
        {
            reference = bounds.Aggregate(RectangleF.Union);
        }

        var targets = new RectangleF[shapes.Count];
        switch (direction)
        {
            case AlignDirection.Horizontal:
            case AlignDirection.Vertical:
                var horizontal = direction == AlignDirection.Horizontal;
                var order = Enumerable.Range(0, shapes.Count)
                    .OrderBy(i => horizontal ? bounds[i].Left : bounds[i].Top).ToList();
                var total = order.Sum(i => horizontal ? bounds[i].Width : bounds[i].Height);
                var span = horizontal ? reference.Width : reference.Height;
                var gap = order.Count > 1 ? (span - total) / (order.Count - 1) : 0;
                var next = (horizontal ? reference.Left : reference.Top) + (order.Count > 1 ? 0 : (span - total) / 2);
                foreach (var i in order)
                {
                    var r = bounds[i];
                    targets[i] = horizontal
                        ? new RectangleF(next, r.Top, r.Width, r.Height)
                        : new RectangleF(r.Left, next, r.Width, r.Height);
                    next += (horizontal ? r.Width : r.Height) + gap;
                }

                break;
            default:
                for (var i = 0; i < shapes.Count; i++)
                {
                    var r = bounds[i];
                    targets[i] = direction switch
                    {
                        AlignDirection.Left => new RectangleF(reference.Left, r.Top, r.Width, r.Height),
                        AlignDirection.Center => new RectangleF(reference.Left + (reference.Width - r.Width) / 2, r.Top, r.Width, r.Height),
                        AlignDirection.Right => new RectangleF(reference.Right - r.Width, r.Top, r.Width, r.Height),
                        AlignDirection.Top => new RectangleF(r.Left, reference.Top, r.Width, r.Height),
                        AlignDirection.Middle => new RectangleF(r.Left, reference.Top + (reference.Height - r.Height) / 2, r.Width, r.Height),
                        _ => new RectangleF(r.Left, reference.Bottom - r.Height, r.Width, r.Height),
                    };
                }

                break;
        }

        MoveShapes(shapes, targets, nameof(AlignShapes));
    }

    /// <summary>
    /// Gives the selected shapes the width, the height or both of the first selected shape
    /// (<see cref="SizeDirection.Width"/>, <see cref="SizeDirection.Height"/>,
    /// <see cref="SizeDirection.Size"/>), or the size of the largest (Grow) or smallest (Shrink)
    /// one; each keeps its top-left corner.
    /// </summary>
    public void SizeShapes(SizeDirection direction)
    {
        var shapes = FormatterContext.Shapes.Where(shape => shape.CanMove).ToList();
        if (shapes.Count < 2)
        {
            return;
        }

        var bounds = shapes.Select(shape => shape.Location.NormalizeRectangle()).ToList();
        var model = direction switch
        {
            SizeDirection.Grow => bounds.OrderByDescending(r => r.Width * r.Height).First().Size,
            SizeDirection.Shrink => bounds.OrderBy(r => r.Width * r.Height).First().Size,
            _ => bounds[0].Size,
        };

        var targets = bounds.Select(r => new RectangleF(r.Location, new SizeF(
            direction == SizeDirection.Height ? r.Width : model.Width,
            direction == SizeDirection.Width ? r.Height : model.Height))).ToArray();
        MoveShapes(shapes, targets, nameof(SizeShapes), useLocation: true);
    }

    private void MoveShapes(IList<IShape> shapes, RectangleF[] targets, string actionName, bool useLocation = false)
    {
        using (var group = ProjectFile.Current?.UndoManager?.BeginUndoGrouping(actionName))
        {
            for (var i = 0; i < shapes.Count; i++)
            {
                var shape = shapes[i];
                var current = useLocation ? shape.Location : shape.LocationToAlign;
                if (current.NormalizeRectangle() == targets[i])
                {
                    continue;
                }

                group?.Add(shape);
                if (useLocation)
                {
                    shape.Location = targets[i];
                }
                else
                {
                    // The layer moves first; its shape takes the place when the move is told.
                    shape.Layer.NotifyMoving(MoveReason.PropertyEdit, null);
                    shape.LocationToAlign = targets[i];
                    shape.Layer.NotifyMoved(MoveReason.PropertyEdit, null);
                }
            }
        }

        Invalidate();
    }

    /// <summary>
    /// Starts the insertion of a shape dropped as a rectangle: the next press and drag on the
    /// stage gives its bounds (a click, the shape's default size), and <paramref name="add"/>
    /// creates it; <paramref name="cancel"/> is told when the insertion ends without a shape.
    /// The insertion ends with the shape made (the tools that pass <paramref name="keepMode"/>, the
    /// text box and text entry buttons, uncheck themselves when their shape is added).
    /// </summary>
    public void StartAdd(StageOperationEventHandler add, StageOperationCancelEventHandler cancel, bool keepMode = false) =>
        StartAdd(StageDrawStyle.Drop, add, cancel, keepMode);

    /// <summary>
    /// Starts the insertion of a shape drawn in the given style: the points gathered on the stage
    /// (in slide coordinates) are handed to <paramref name="add"/> with
    /// <paramref name="callBackData"/>.
    /// </summary>
    public void StartAdd(StageDrawStyle drawStyle, StageOperationEventHandler add, StageOperationCancelEventHandler cancel = null,
        bool keepMode = false, object callBackData = null)
    {
        CancelAdd();
        addCallback = add;
        cancelCallback = cancel;
        addDrawStyle = drawStyle;
        addCallBackData = callBackData;
        addPoints = null;
        IsInserting = true;
        Mode = StageMode.Drawing;
        Cursor = Cursors.Cross;
    }

    /// <summary>
    /// Ends a shape insertion that has not finished: its cancel handler is told (cancelled
    /// when <paramref name="cancelLastStep"/>), and the stage goes back to normal editing.
    /// True when an insertion was under way.
    /// </summary>
    public bool CancelAdd(bool cancelLastStep = false)
    {
        var cancel = cancelCallback;
        var adding = addCallback != null;
        EndAdd();
        if (adding)
        {
            cancel?.Invoke(this, new StageOperationCancelEventArgs(cancelLastStep));
        }

        return adding;
    }

    private void EndAdd()
    {
        addCallback = null;
        cancelCallback = null;
        addCallBackData = null;
        addPoints = null;
        Cursor = DefaultCursor;
        ResetMode();
    }

    /// <summary>
    /// Ends the drag of the layer that holds the press, its layer back where the drag began.
    /// </summary>
    public void CancelDrag()
    {
        var layer = Layers?.FocusedLayer;
        if (layer == null)
        {
            return;
        }

        layer.Location = layer.OldLocation;
        Layers.IsDragging = false;
        Layers.FocusedLayer = null;
        Invalidate();
    }

    /// <summary>
    /// Repaints the text box that is edited in place after its shape changed (turned or resized).
    /// </summary>
    public void RefreshInlineEdit() => (Layers?.FocusedLayer ?? SelectedLayers.FirstOrDefault())?.Invalidate();

    /// <summary>
    /// Gives the keyboard focus back to the text editor of the slide's notes when the ribbon
    /// change was made to them (the formatter context edits the notes), so that typing goes on there.
    /// </summary>
    public void ReFocusNotesPaneIfNeeded(object sender = null)
    {
        if (FormatterContext.EditingNotes && FindForm() is MainForm { SlideView: { } view } && !view.NotesTextBox.Focused)
        {
            view.NotesTextBox.Focus();
        }
    }

    /// <summary>
    /// Finishes a shape insertion with the points drawn on the stage (slide coordinates): the add
    /// handler creates the shape, which takes the drawn bounds and is selected; its undo group
    /// then closes. No shape ends the insertion as cancelled; a shape dropped by a click is handed
    /// to the cancel handler as not cancelled.
    /// </summary>
    public IShape CompleteAdd(PointF[] points)
    {
        var add = addCallback;
        if (add == null)
        {
            return null;
        }

        var cancel = cancelCallback;
        var e = new StageOperationEventArgs(points, addCallBackData);
        add(this, e);
        var shape = e.Shape;
        var clicked = false;
        try
        {
            if (shape != null && addDrawStyle == StageDrawStyle.Drop && points is { Length: > 0 })
            {
                // A line runs from where the drag began to where it ended: its rectangle keeps that
                // direction (flipped when drawn up or left), which its layer draws from.
                var bounds = shape.Layer is Shapes.Simple.Lines.LineShapeLayer
                    ? RectangleF.FromLTRB(points[0].X, points[0].Y, points[points.Length - 1].X, points[points.Length - 1].Y)
                    : RectangleF.FromLTRB(points.Min(p => p.X), points.Min(p => p.Y), points.Max(p => p.X), points.Max(p => p.Y));
                var location = shape.Location;
                clicked = Math.Abs(bounds.Width) < 2 && Math.Abs(bounds.Height) < 2;
                shape.Location = clicked
                    ? new RectangleF(bounds.Location, location.Size)
                    : bounds;
            }

            shape?.SelectOnly(ShapeSelectionReason.Added);
        }
        finally
        {
            e.UndoGroup?.Dispose();
        }

        if (shape == null)
        {
            EndAdd();
            cancel?.Invoke(this, new StageOperationCancelEventArgs(false));
        }
        else
        {
            if (e.SuspendThumbnail)
            {
                shape.Slide?.ResumeThumbnailUpdate();
            }

            EndAdd();
            if (clicked)
            {
                // A shape dropped by a click (no drag) goes to the cancel handler, not cancelled, so
                // that the tool places it about the click (a marker centres on it).
                cancel?.Invoke(this, new StageOperationCancelEventArgs(shape, false));
            }
        }

        Invalidate();
        return shape;
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        // A click on the stage beside the in-place editor's pane ends its edit.
        if (SlideView?.InplaceEditor?.Shape != null)
        {
            SlideView.Commit();
        }

        if (addCallback == null && Mode == StageMode.SetTransparentColor && e.Button == MouseButtons.Left)
        {
            // The click picks a colour (on its release); it selects nothing.
            Focus();
            return;
        }

        if (addCallback == null || e.Button != MouseButtons.Left)
        {
            base.OnMouseDown(e);
            BeginBand(e);
            return;
        }

        Focus();
        var point = TransformMouseEvent(e).Location;
        addPoints = new List<PointF> { point };
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        if (addCallback == null || addPoints == null)
        {
            if (!MoveBand(e))
            {
                base.OnMouseMove(e);
            }

            return;
        }

        var point = TransformMouseEvent(e).Location;
        if (addDrawStyle == StageDrawStyle.Drop && addPoints.Count > 1)
        {
            addPoints[1] = point;
        }
        else if (addDrawStyle != StageDrawStyle.Segments)
        {
            addPoints.Add(point);
        }

        Invalidate();
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
        if (addCallback == null || addPoints == null)
        {
            if (Mode == StageMode.SetTransparentColor && HandlePickingClick(e))
            {
                return;
            }

            EndBand(e);
            base.OnMouseUp(e);
            HandlePickingClick(e);
            return;
        }

        var point = TransformMouseEvent(e).Location;
        if (addDrawStyle == StageDrawStyle.Segments)
        {
            // Each click sets a point; a double click ends the path.
            addPoints.Add(point);
            if (e.Clicks < 2)
            {
                return;
            }
        }
        else if (addDrawStyle == StageDrawStyle.Drop && addPoints.Count == 1)
        {
            addPoints.Add(point);
        }

        var points = addPoints.ToArray();
        addPoints = null;
        CompleteAdd(points);
    }

    /// <summary>
    /// A character typed on the stage goes to the layer of the one selected shape (a text box
    /// starts editing its text with it).
    /// </summary>
    protected override void OnKeyPress(KeyPressEventArgs e)
    {
        if (SelectedLayers.OfType<ShapeLayer>().Take(2).ToList() is { Count: 1 } selected)
        {
            selected[0].PerformKeyPress(e);
        }

        base.OnKeyPress(e);
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        if (addCallback != null && e.KeyCode == Keys.Escape)
        {
            CancelAdd(true);
            e.Handled = true;
            return;
        }

        if (e.KeyCode == Keys.Escape && (croppedPicture != null || modeCancelled != null))
        {
            CancelCrop();
            EndPickingModes(true);
            e.Handled = true;
            return;
        }

        base.OnKeyDown(e);
    }
}
