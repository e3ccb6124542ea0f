/*
 * Supplies the editor layer for a group shape: its bounds are the union of its children's layer
 * bounding boxes, and its frame and handles are drawn and hit-tested on a rectangle padded by a
 * fixed amount. A press inside the frame that misses the group's own handles is routed to the
 * first non-group child that reports a drag edge. That child layer is remembered in a field and
 * receives the click on a later mouse-up if the group did not move. Frame, handles and badge are
 * added to the paint state when a child is selected but the group is not.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Collections.Generic;
using Zaldaren.Design.Shapes.MotionPaths;
using Zaldaren.Design.Shapes.MotionPaths.Layers;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Model;
using Zaldaren.Timeline.Model;

namespace Zaldaren.Design.Shapes;

public sealed class GroupLayer : ShapeLayer
{
	private const int FramePadding = 5;

	public override bool CanSelect => true;

	public override bool CanSnap => false;

	protected override Handles DefaultSizeHandles => base.DefaultSizeHandles & ~Handles.SideL;

	/// <summary>
	/// With no flipped axis this gives (5, 5); each component turns negative when the matching flip
	/// flag is set.
	/// </summary>
	private SizeF GetFramePadding => new(FramePadding * (Shape.FlippedYAxis ? -1 : 1),
		FramePadding * (Shape.FlippedXAxis ? -1 : 1));

	private ShapeLayer draglayer;

	public GroupLayer(Layers layers, IShape shape) : base(layers, shape)
	{
	}

	public override bool CanRubberBandSelect(bool checkChildren = false) => !checkChildren && base.CanRubberBandSelect();

	public override RectangleF GetDrawLocation(RectangleF defaultLocation)
    {
        // The children list is copied to an array before querying. If any selected child is being
        // moved or sized from its left edge, the group keeps its old location instead of
        // recomputing it.
        var isResizingChildThatShouldPreventGroupMovement = ((IThreadSafeList<IShape>)Shape.Children).ToArray().Any(shape => shape.Selected && 
                                                                                                                              shape.Layer.IsDragging && 
                                                                                                                              (shape.Layer.DragEdge is DragEdge.Move 
                                                                                                                               || shape.Layer.DragEdge is DragEdge.SizeL));
        return isResizingChildThatShouldPreventGroupMovement ? OldLocation : base.GetDrawLocation(defaultLocation);
    }

	public void LayoutChildren()
		=> ((IGroup)Shape).LayoutChildren(null);

	protected override void OnSelectionChanged(LayerSelectionEventArgs e)
	{
		base.OnSelectionChanged(e);

		if (e.Select)
		{
			((IGroup)Shape).UpdateChildLocationRatios();
		}
	}

	protected override RectangleF UnrotatedBoundingBox(float zoomScaleFactor)
    {
        var bounds = RectangleF.Empty;
        foreach (var child in ((IGroup)Shape).GetAllChildren())
        {
            var childBounds = child.Layer.BoundingBox(zoomScaleFactor);
            // The first child's box replaces the empty start; with no children the result stays
            // RectangleF.Empty.
            bounds = bounds == RectangleF.Empty ? childBounds : bounds.Union(childBounds);
        }
        return bounds;
    }

	protected override DragEdge GetDragEdge(int x, int y)
	{
		var edge = base.GetDragEdge(x, y);

		if (edge == DragEdge.None)
		{
			var ownBounds = ImagingHelper.RotateRectangle(Location, Rotation);
			// The rotated rectangle is normalized so that Contains works on positive width and
			// height.
			var frameBounds = GetFrameBounds(ImagingHelper.NormalizeRectangle(ownBounds));

			//if within the frame, drag from the inner child shapes
			if (frameBounds.Contains(x, y))
			{
                foreach (var child in ((IGroup)Shape).GetAllChildren())
                {
                    // Nested groups are skipped, so only non-group shapes are asked for an edge,
                    // and the first result other than None wins.
                    if (child is not IGroup)
                    {
                        edge = child.Layer.CalcDragEdge(x, y);

                        if (edge != DragEdge.None)
                        {
                            //HACK for drag-opening operation
                            draglayer = child.Layer;

                            break;
                        }
                    }
                }
            }
        }
        else
        {
            // A hit on the group's own handles forgets any child remembered from an earlier press.
            draglayer = null;
        }

        return edge;
    }

    protected override DragEdge GetDragEdge(int x, int y, RectangleF r, Handles handles)
	{
		// Inflated by the same padding as OnPaintHandles, so handle hit areas line up with the
		// drawn handles.
		r.Inflate(GetFramePadding);
		return base.GetDragEdge(x, y, r, handles);
	}

	protected override void OnMouseUp(MouseEventArgs e)
	{
		base.OnMouseUp(e);

		//HACK for drag-opening operation
		if (!IsCopyOperation && draglayer is not null && OldLocation == Location && WasSelected && e.Button != MouseButtons.Right)
		{
			// Runs only when the group stayed in place, was already selected, the operation is not
			// a copy and the button is not the right one.
			draglayer.PerformClick(e);
			draglayer = null;
		}
	}

	protected override void OnPaintShapeLayer(PaintLayerEventArgs paintLayerEventArgs)
	{
		base.OnPaintShapeLayer(paintLayerEventArgs);

		//PERF don't draw child layers unless ForceShowChildImages
		if (!paintLayerEventArgs.State.HasFlag(PaintState.ForceShowChildImages))
		{
			return;
		}

        foreach (var child in ((IThreadSafeList<IShape>)Shape.Children).ToArray())
		{
            child.Layer?.InvokePaint(paintLayerEventArgs);
        }
	}

	protected override void PaintFrame(Graphics g, RectangleF bounds, Color frameColor, PaintState paintState)
    {
        if ((paintState & PaintState.SimpleOutline) != 0)
        {
            bounds = ImagingHelper.NormalizeRectangle(bounds);

            using var gp = new Pen(frameColor);
            gp.DashStyle = DashStyle.Custom;
            // Dashes are 8 units drawn and 3 units blank, scaled by the pen width.
            gp.DashPattern = new[] { 8f, 3f };
            g.DrawRectangle(gp, bounds.Left, bounds.Top, bounds.Width, bounds.Height);
        }
        else
        {
            base.PaintFrame(g, bounds, frameColor, paintState);
        }
    }

	protected override bool ShouldPadRectangleWithHandles() => true;

	protected override PaintState GetPaintState(IImageContext imageContext, PaintState pstate)
	{
		// TrueHitTest is always cleared for groups, whatever the base state holds.
		var state = base.GetPaintState(imageContext, pstate) & ~PaintState.TrueHitTest;

		//unlock the child selection
		if (!Selected && Shape.GetAnyChildSelectedInHierarchy() && (pstate & PaintState.Runtime) == 0)
		{
			// Only a group whose parent is not a group gains frame, handles and badge.
			if (Shape.Parent is not IGroup)
			{
				state |= PaintState.Frame | PaintState.Handles | PaintState.ShowBadge;
			}

			//if livepreviewing, don't show frame
			if (Shape.LivePreviewing)
			{
				state &= ~PaintState.Frame;
			}
		}

		return state;
	}

	protected override void OnPaintHandles(PaintLayerEventArgs e, RectangleF bounds, Matrix m)
	{
		bounds.Inflate(GetFramePadding);
		base.OnPaintHandles(e, bounds, m);
	}

	public override bool DoHitTest(int x, int y)
	{
		var hit = base.DoHitTest(x, y);

		if (hit)
		{
			// A base hit is kept only while the group or a child is selected, or a selected motion
			// path targets this shape; otherwise the hit is reported false.
			hit = Layers.OfType<MotionPathLayer>().Select(layer => layer.Shape as IMotionPath)
				.Any(motionPath => motionPath.Selected && motionPath.Shape == Shape) || Selected || Shape.ChildSelected;
		}

		return hit;
	}
}
