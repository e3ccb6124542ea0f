/*
 * Lets the user select, hover and drag the start and end points of a motion path that has a
 * direction, on top of the base motion path layer. Mouse down picks endpoints by hit test, Shift
 * adds to the selection and Ctrl toggles it. A plain click on an endpoint that is already selected
 * waits until mouse up to collapse the selection, so a drag can still move the whole group. Mouse
 * move either lets the base class act or snaps the endpoint layer being dragged. Painting swaps
 * start and end when the path direction is reversed, so highlights follow the points as drawn.
 */
using System.Linq;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Zaldaren.Design.Commands;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using System.Collections.Generic;

namespace Zaldaren.Design.Shapes.MotionPaths.Layers;

public abstract class DirectionMotionPathLayer : MotionPathLayer
{
    private const int SelectedEndpointPenThickness = 3;
    /// <summary>
    /// Endpoint hit at mouse down; the drag snaps only this endpoint's layer, and it is reset to
    /// None on mouse up.
    /// </summary>
    private MotionPathEndpointType dragEndpoint;
    private MotionPathEndpointType selectedEndpoint;
    private MotionPathEndpointType hoveredEndpoint;
    /// <summary>
    /// Press point used to ignore small jitter before a drag starts; it is cleared once the pointer
    /// leaves the drag threshold or the button is released.
    /// </summary>
    private Point? mouseDownLocation;
    private bool deferredCtrlKeyDown;
    /// <summary>
    /// Set when a plain click lands on an already selected endpoint; mouse up then narrows the
    /// selection to that endpoint, but only if nothing moved.
    /// </summary>
    private bool deferredSingleSelect;

    protected DirectionMotionPathLayer(Zaldaren.Drawing.Imaging.Layers layers, IShape shape) : base(layers, shape)
    {
    }

    protected abstract PointF GetHandleCenterPoint(RectangleF bounds);

    /// <summary>
    /// Flag set of selected endpoints; each set pushes the new state to every endpoint child layer,
    /// notifies the command and stage, and repaints.
    /// </summary>
    internal MotionPathEndpointType SelectedEndpoint
    {
        get => selectedEndpoint;
        set
        {
            if (selectedEndpoint == value) return;

            selectedEndpoint = value;

            // Each endpoint layer is selected when its type is among the flags, otherwise
            // deselected, so child layers always mirror this value.
            foreach (EndpointLayer endpointLayer in GetEndpointLayers())
            {
                if (value.HasFlag(endpointLayer.Endpoint.EndpointType))
                    endpointLayer.Select(SelectionReason.MouseDown);
                else
                    endpointLayer.Deselect(SelectionReason.MouseDown);
            }

            Command.NotifyShapeSelectionChanged();
            BaseCommand.Stage?.PerformSelectionChange();
            Invalidate();
        }
    }

    protected virtual bool ShouldDrawSelectedHandles => false;

    private IDirectionMotionPath MotionPath => Shape as IDirectionMotionPath;

    private MotionPathEndpointType HoveredEndpoint
    {
        get => hoveredEndpoint;
        set
        {
            if (hoveredEndpoint == value) return;

            hoveredEndpoint = value;
            Invalidate();
        }
    }

    public override void ClearHoverEffects()
    {
        base.ClearHoverEffects();
        HoveredEndpoint = MotionPathEndpointType.None;
    }

    public override bool ShouldMouseUpDeselect(RectangleF selectionBounds)
    {
        return !IsAnyEndpointInBounds(selectionBounds);
    }

    protected override void SetSelectedCore(LayerSelectionEventArgs e)
    {
        base.SetSelectedCore(e);

        // When the whole layer is deselected, the endpoint selection is cleared as well, so no
        // endpoint stays highlighted on an unselected path.
        if (Selected == false) SelectedEndpoint = MotionPathEndpointType.None;
    }

    protected override DragEdge GetDragEdge(int x, int y)
    {
        DragEdge dragEdge = HitTestEndpoints(x, y);
        // Endpoint hits take priority over the base frame and handle hit test.
        return dragEdge != DragEdge.None ? dragEdge : base.GetDragEdge(x, y);
    }

    protected override DragEdge GetDragEdge(int x, int y, RectangleF r, Handles handles)
    {
        DragEdge dragEdge = HitTestEndpoints(x, y);
        return dragEdge != DragEdge.None ? dragEdge : base.GetDragEdge(x, y, r, handles);
    }

    protected override Cursor GetDragCursor(DragEdge dragEdge, MouseEventArgs e)
    {
        return GetEndpointAtPoint(e.Location) != MotionPathEndpointType.None ? Cursors.Hand : base.GetDragCursor(dragEdge, e);
    }

    public override void Offset(float x, float y)
    {
        // HasFlag with Start|End is true only when both flags are set, so offsetting moves the
        // shape when no endpoint or both endpoints are selected, and does nothing when only one
        // is.
        if (SelectedEndpoint == MotionPathEndpointType.None || SelectedEndpoint.HasFlag(MotionPathEndpointType.Start | MotionPathEndpointType.End))
            base.Offset(x, y);
    }

    protected override void PaintMotionPathEndPoints(PaintLayerEventArgs e, RectangleF bounds, Matrix m)
    {
        e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

        PointF startPoint = MotionPath.GetStartPoint(bounds);
        PointF endPoint = MotionPath.GetEndPoint(bounds);
        MotionPathEndpointType endpointType = SelectedEndpoint;
        MotionPathEndpointType hoveredEndpointType = HoveredEndpoint;

        // With a reversed direction the drawn start is the stored end; a single Start or End flag
        // is swapped to match, while None or both flags stay as they are.
        if (MotionPath.ReversePathDirection)
        {
            DirectionMotionPath.SwapPoints(ref startPoint, ref endPoint);

            if (endpointType == MotionPathEndpointType.Start) endpointType = MotionPathEndpointType.End;
            else if (endpointType == MotionPathEndpointType.End) endpointType = MotionPathEndpointType.Start;

            if (hoveredEndpointType == MotionPathEndpointType.Start) hoveredEndpointType = MotionPathEndpointType.End;
            else if (hoveredEndpointType == MotionPathEndpointType.End) hoveredEndpointType = MotionPathEndpointType.Start;
        }

        DrawMotionPath(e.Graphics, bounds);
        DrawSelectedHandle(e.Graphics, endpointType.HasFlag(MotionPathEndpointType.Start), startPoint, MotionPathEndpointType.Start, 0f, hoveredEndpointType.HasFlag(MotionPathEndpointType.Start));
        DrawSelectedHandle(e.Graphics, endpointType.HasFlag(MotionPathEndpointType.End), endPoint, MotionPathEndpointType.End, 0f, hoveredEndpointType.HasFlag(MotionPathEndpointType.End));
    }

    protected override bool IsPathSelected()
    {
        return Selected && SelectedEndpoint == MotionPathEndpointType.None;
    }

    protected override Pen CreateMotionPathEndpointPen(MotionPathEndpointType motionPathEndpointType)
    {
        Pen pen = base.CreateMotionPathEndpointPen(motionPathEndpointType);

        if (SelectedEndpoint.HasFlag(motionPathEndpointType)) pen.Width = SelectedEndpointPenThickness;

        return pen;
    }

    protected override IList<PointF> GetDragEndPoints(RectangleF bounds)
    {
        return
        [
            MotionPath.GetStartPoint(bounds),
            MotionPath.GetEndPoint(bounds)
        ];
    }

    protected override float GetEndpointOpacity(PointF endpointLocation)
    {
        // Compares in Location coordinates against the point drawn as the start; every other
        // endpoint gets the stop opacity.
        PointF startPoint = MotionPath.ReversePathDirection ? MotionPath.GetEndPoint(Location) : MotionPath.GetStartPoint(Location);

        return endpointLocation != startPoint ? StopEndpointOpacity : base.GetEndpointOpacity(endpointLocation);
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        mouseDownLocation = e.Location;

        MotionPathEndpointType hitTestEndpoint = GetEndpointAtPoint(e.Location);
        // Tells the base class that the press is on an endpoint rather than on the path.
        IsSelectingWithinShape = hitTestEndpoint != MotionPathEndpointType.None;
        base.OnMouseDown(e);
        Select(SelectionReasonBase);

        if (Zaldaren.Drawing.Imaging.Layers.IsShiftPressed)
        {
            SelectedEndpoint |= hitTestEndpoint;
            return;
        }

        if (Zaldaren.Drawing.Imaging.Layers.IsCtrlPressed)
        {
            SelectedEndpoint ^= hitTestEndpoint;
            return;
        }

        // HasFlag(None) is true, so a press off any endpoint also takes this branch and defers
        // clearing the selection to None until mouse up.
        if (SelectedEndpoint.HasFlag(hitTestEndpoint))
        {
            if (Zaldaren.Drawing.Imaging.Layers.IsCtrlPressed)
                deferredCtrlKeyDown = Zaldaren.Drawing.Imaging.Layers.IsCtrlPressed;
            else
                deferredSingleSelect = true;
        }
        else
        {
            SelectedEndpoint = hitTestEndpoint;
        }

        // Hit-tested again after selection changes; if an endpoint was hit, its layer stores the
        // press location so a later snap can move it relative to that point.
        dragEndpoint = GetEndpointAtPoint(e.Location);

        if (dragEndpoint != MotionPathEndpointType.None)
        {
            EndpointLayer endpointLayer = GetDraggingEndpointLayer();
            endpointLayer?.SaveSelectedLocations(e.X, e.Y);
        }
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        // Moves within half the system drag size of the press only update hover; if DragSize is 4
        // by 4, moves under 2 pixels on each axis do not start a drag.
        if (mouseDownLocation.HasValue && Math.Abs(e.X - mouseDownLocation.Value.X) < SystemInformation.DragSize.Width / 2f &&
            Math.Abs(e.Y - mouseDownLocation.Value.Y) < SystemInformation.DragSize.Height / 2f)
        {
            base.OnMouseMove(e);
            HoveredEndpoint = GetEndpointAtPoint(e.Location);
            return;
        }

        mouseDownLocation = null;

        // Without an endpoint drag, or while the whole shape is moving, the base class handles the
        // move.
        if (!IsDragging || dragEndpoint == MotionPathEndpointType.None || IsMoving)
        {
            base.OnMouseMove(e);
            HoveredEndpoint = GetEndpointAtPoint(e.Location);
            return;
        }

        // With both endpoints selected, the drag becomes a SizeTL resize of the whole shape;
        // locations are saved once, when the edge first switches.
        if (IsDragging && SelectedEndpoint.HasFlag(MotionPathEndpointType.Start | MotionPathEndpointType.End))
        {
            if (DragEdge != DragEdge.SizeTL)
            {
                DragEdge = DragEdge.SizeTL;
                SaveSelectedLocations(e.X, e.Y);
            }

            base.OnMouseMove(e);
            HoveredEndpoint = GetEndpointAtPoint(e.Location);
            return;
        }

        // The first real move raises the moving notification before the dragging endpoint layer
        // snaps to the pointer.
        if (HasMoved == false)
        {
            MovingCalled = true;
            NotifyMoving(MoveReason.MouseMove, e);
        }

        GetDraggingEndpointLayer()?.Snap(e);
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
        // Captured before NotifyMoved and the base mouse up run, because the deferred single
        // select must know whether this gesture moved anything.
        bool hasMoved = HasMoved;
        mouseDownLocation = null;

        if (HasMoved) NotifyMoved(MoveReason.MouseMove, e);

        base.OnMouseUp(e);

        MotionPathEndpointType endpointType = GetEndpointAtPoint(e.Location);

        // Deferred selection changes apply only to a click that did not become a drag and was
        // released over an endpoint already in the selection.
        if (IsDragging == false && SelectedEndpoint.HasFlag(endpointType))
        {
            if (deferredCtrlKeyDown)
            {
                SelectedEndpoint ^= endpointType;
                deferredCtrlKeyDown = false;
            }
            else if (deferredSingleSelect && hasMoved == false)
            {
                SelectedEndpoint = endpointType;
            }

            deferredSingleSelect = false;
        }

        IsSelectingWithinShape = false;
        dragEndpoint = MotionPathEndpointType.None;
    }

    protected override void OnSelectionChanged(LayerSelectionEventArgs e)
    {
        base.OnSelectionChanged(e);
        HoveredEndpoint = MotionPathEndpointType.None;
        SelectedEndpoint = MotionPathEndpointType.None;
    }

    protected override RectangleF UnrotatedBoundingBox(float zoomScaleFactor)
    {
        // Grows the box to take in both endpoint handles, so handles near the frame edge are
        // included in repaint and hit areas.
        return base.UnrotatedBoundingBox(zoomScaleFactor)
               .Union(CalcHandleBounds(MotionPath.GetStartPoint(Location)))
               .Union(CalcHandleBounds(MotionPath.GetEndPoint(Location)));
    }

    protected MotionPathEndpointType GetEndpointAtPoint(Point p)
    {
        MotionPathEndpointType endpointType = MotionPathEndpointType.None;
        // Endpoints are rotated about the layer center by the layer's rotation so hit tests match
        // what is drawn.
        PointF startPoint = ImagingHelper.RotatePoint(MotionPath.GetStartPoint(Location), ImagingHelper.CenterPt(Location), Rotation);
        PointF endPoint = ImagingHelper.RotatePoint(MotionPath.GetEndPoint(Location), ImagingHelper.CenterPt(Location), Rotation);

        if (CalcHandleBounds(startPoint).Contains(p)) endpointType = MotionPathEndpointType.Start;
        // Checked after the start, so where both handles overlap the end wins.
        if (CalcHandleBounds(endPoint).Contains(p)) endpointType = MotionPathEndpointType.End;

        return endpointType;
    }

    /// <summary>
    /// Endpoint child layers are left out of the moving transaction.
    /// </summary>
    protected override IEnumerable<ShapeLayer> GetLayersForMovingTransaction() => base.GetLayersForMovingTransaction().Where(layer => layer is not EndpointLayer);

    private EndpointLayer GetDraggingEndpointLayer()
    {
        // Looks only among selected children, so an endpoint that is hit but not selected yields
        // no layer to drag.
        IEndPoint endpoint = MotionPath.GetSelectedChildren().OfType<IEndPoint>().FirstOrDefault(child => child.EndpointType == dragEndpoint);
        return (EndpointLayer)endpoint?.Layer;
    }

    private IEnumerable<EndpointLayer> GetEndpointLayers()
    {
        return MotionPath.GetAllChildren().Select(endpoint => endpoint.Layer).Cast<EndpointLayer>();
    }

    private DragEdge HitTestEndpoints(int x, int y)
    {
        if (GetEndpointAtPoint(new Point(x, y)) != MotionPathEndpointType.None)
        {
            // A hit on an endpoint always returns a sizing edge, so the base class treats the
            // press as a resize and not as a frame hit.
            return (SelectedEndpoint & MotionPathEndpointType.Start & MotionPathEndpointType.End) != 0 ? DragEdge.SizeTL : DragEdge.SizeBL | DragEdge.SizeBR;
        }

        return DragEdge.None;
    }

    private bool IsAnyEndpointInBounds(RectangleF bounds)
    {
        // Endpoints are taken in layer coordinates and rotated the same way as in the endpoint hit
        // test.
        return GetDragEndPoints(Location).Select(TranslatePoint).Any(endpoint => RectangleF.Union(CalcHandleBounds(endpoint), bounds) != RectangleF.Empty);
    }

    private PointF TranslatePoint(PointF point) => ImagingHelper.RotatePoint(point, ImagingHelper.CenterPt(Location), Rotation);
}
