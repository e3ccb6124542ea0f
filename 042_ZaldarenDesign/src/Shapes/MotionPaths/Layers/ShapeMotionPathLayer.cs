/*
 * Interactive editing layer for a shape motion path, whose behavior depends on its ShapeType of
 * Input, Output, Feedback or Path. Dragging the content rotates the shape about its start point.
 * OnMouseDown stores an angle offset in rotationOffset, and CalcNewLocation adds that offset to
 * the cursor's angle, snaps it and derives the bounds from the rotation, so a mouse down must come
 * before the drag. Resizing through AdjustBounds, GetFixedPoint and
 * GetHorizontalSnapDistanceMultiplier keeps the start point's horizontal position anchored. Input
 * shapes use the base resize behavior instead.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Zaldaren.Design.Properties;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;

namespace Zaldaren.Design.Shapes.MotionPaths.Layers;

internal sealed class ShapeMotionPathLayer : MotionPathLayer
{

    /// <summary>
    /// Degrees added to the cursor angle while dragging content. It is reset on every mouse down.
    /// </summary>
    private float rotationOffset;


    /// <summary>
    /// For non-Input shapes, setting the rotation also recomputes Location from it. This is skipped
    /// during undo or redo, so the location restored by that operation is left as it is.
    /// </summary>
    public override float Rotation
    {
        get => base.Rotation;
        set
        {
            base.Rotation = value;
            if (MotionPath.ShapeType == ShapeMotionPathType.Input ||
                Shape.UndoManager.IsUndoingOrRedoing)
            {
                return;
            }
            Location = GetLocationForRotation(value);
        }
    }

    /// <summary>
    /// Only Input shapes can be repositioned this way; for the other types the setter does nothing.
    /// </summary>
    public override PointF ApparentBoundsOrigin
    {
        get => base.ApparentBoundsOrigin;
        set
        {
            //Do not allow to change location of feedback shape as it defines its rotation
            if (MotionPath.ShapeType != ShapeMotionPathType.Input)
            {
                return;
            }
            base.ApparentBoundsOrigin = value;
        }
    }

    /// <summary>
    /// Only Output shapes are restricted from snapping to multiple points.
    /// </summary>
    protected override bool CanSnapToMultiplePoints => MotionPath.ShapeType != ShapeMotionPathType.Output;

    /// <summary>
    /// The pivot for rotation angles: the start point in OldLocation, rotated by OldRotation about
    /// OldLocation's center, so it stays fixed for the whole drag.
    /// </summary>
    private PointF ApparentStartPoint => ImagingHelper.RotatePoint(MotionPath.GetStartPoint(OldLocation), ImagingHelper.CenterPt(OldLocation), OldRotation);

    /// <summary>
    /// Null when the shape is not an IShapeMotionPath; members that dereference it assume it is
    /// one.
    /// </summary>
    private IShapeMotionPath MotionPath => Shape as IShapeMotionPath;

    public ShapeMotionPathLayer(Zaldaren.Drawing.Imaging.Layers layers, IShape shape) : base(layers, shape)
    {

    }

    public override RectangleF GetDrawLocation(RectangleF defaultLocation)
    {
        return defaultLocation;
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        rotationOffset = 0;
        // Input and Output shapes measure the offset against the rotated top-middle of the bounds.
        // Feedback and Path shapes use 0, or 180 when flipped on the X axis.
        if (MotionPath.ShapeType != ShapeMotionPathType.Feedback &&
            MotionPath.ShapeType != ShapeMotionPathType.Path)
        {
            //Rotate points tobe similar to selection box
            var l = ImagingHelper.RotatePoint(new PointF(Location.X + Math.Abs(Location.Width / 2.0f), Location.Y),
                ImagingHelper.CenterPt(Location), Rotation);
            //Calculate angle of point for rotating start point about selection box center
            var angle = ImagingHelper.CalcAngle(ApparentStartPoint, l);

            //relative to selection box
            var angle2 = ImagingHelper.CalcAngle(ApparentStartPoint, e.Location);
            // Example: with angle 90 and angle2 30 the offset is 60, and on the first drag step,
            // with the cursor still at 30, CalcNewLocation produces 30 + 60 - 90 = 0.
            rotationOffset = ImagingHelper.NormalizeAngle(angle - angle2);
        }
        else if (Shape.FlippedXAxis)
        {
            rotationOffset = 180;
        }

        base.OnMouseDown(e);
    }

    protected override bool CalcNewLocation(Layer layer, DragEdge dragedge, MouseEventArgs e, bool snap,
        float? fixedWidth, float? fixedHeight, out RectangleF newlocation, out float newrotation, bool focused, float angle = 0)
    {
        // Only a content drag rotates; resize and move edges keep the base behavior.
        if (dragedge != DragEdge.Content)
        {
            return base.CalcNewLocation(layer, dragedge, e, snap, fixedWidth, fixedHeight, out newlocation,
                out newrotation, focused, angle);
        }

        // Applies to Input and Output, the same types that used the top-middle reference when
        // OnMouseDown computed the offset.
        var rotationOffsetAdj = 0;
        if (MotionPath.ShapeType != ShapeMotionPathType.Feedback &&
            MotionPath.ShapeType != ShapeMotionPathType.Path)
        {
            //This must be flipped because rotation is measured in the bounds space, not the rotated bounds space
            rotationOffsetAdj = -90;
        }

        //Rotate in original bounds
        newrotation = ImagingHelper.NormalizeAngle(ImagingHelper.CalcAngle(ApparentStartPoint, e.Location) + rotationOffset + rotationOffsetAdj);

        //snap angle
        SnapToAngle(ref newrotation);

        //Re-calculate Location based on rotation point being fixed
        newlocation = GetLocationForRotation(newrotation);

        // Always reports a change, even when the snapped rotation equals the current one.
        return true;
    }


    protected override void DrawMotionPath(Graphics graphics, RectangleF bounds)
    {
        // Draws the shape's own path geometry for these bounds with the motion-path pen.
        using (var p = CreateMotionPathPen())
        using (var path = MotionPath.GetPath(bounds))
        {
            graphics.DrawPath(p, path);
        }
    }

    protected override IList<PointF> GetDragEndPoints(RectangleF bounds)
    {
        // The start point is the only drag point.
        return new[] { MotionPath.GetStartPoint(bounds) };
    }

    protected override void PaintMotionPathEndPoints(PaintLayerEventArgs e, RectangleF bounds, Matrix m)
    {
        e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
        var startPoint = MotionPath.GetStartPoint(bounds);

        //Calculate angle of point for rotating selection box
        var angle = ImagingHelper.CalcAngle(GetHandleCenterPoint(bounds), startPoint);
        DrawMotionPath(e.Graphics, bounds);
        DrawSelectedHandle(e.Graphics, true, startPoint, MotionPathEndpointType.CombinedStartAndEnd, angle);
    }

    protected override void AdjustAspectRatio(ref float l, ref float t, ref float r, ref float b, DragEdge dragEdge,
        float? fixedWidth, float? fixedHeight)
    {
        AdjustAspectRatioCore(ref l, ref t, ref r, ref b, dragEdge, fixedWidth, fixedHeight);
    }

    protected override bool AdjustBounds(ref float l, ref float t, ref float r, ref float b, Layer layer, DragEdge dragEdge,
        bool growIsometrically)
    {
        var shapeMotionPathLayer = layer as ShapeMotionPathLayer;
        // ignoreAspectRatio is true when LockAspectRatio is set or Shift is held.
        var ignoreAspectRatio = LockAspectRatio || (ModifierKeys & Keys.Shift) == Keys.Shift;
        //Use base implementation is the layer is not a ShapeMotionPathLayer
        if (shapeMotionPathLayer == null || growIsometrically ||
            ((ignoreAspectRatio &&
              dragEdge != DragEdge.SizeBL &&
              dragEdge != DragEdge.SizeBR)
             || shapeMotionPathLayer.MotionPath.ShapeType == ShapeMotionPathType.Input))
        {
            //Use base implementation
            return base.AdjustBounds(ref l, ref t, ref r, ref b, layer, dragEdge, growIsometrically);
        }

        if (ignoreAspectRatio)
        {
            // Measures how far the start point's x would move between OldLocation and the proposed
            // bounds, then shifts both sides back by that amount.
            var line = new LineF(shapeMotionPathLayer.MotionPath.GetStartPoint(OldLocation), shapeMotionPathLayer.MotionPath.GetStartPoint(RectangleF.FromLTRB(l, t, r, b)));

            var distX = line.B.X - line.A.X;

            l = l - distX;
            r = r - distX;

            //maintain aspect ratio
            var a = OldLocation.Width / OldLocation.Height;
            // Sets the bottom edge from the new width and the old ratio. Example: old bounds
            // 200×100 give a = 2, and a new width of 300 gives b = t + 150.
            b = t + (((r - l) / a));

            return true;
        }

        //Ensure the start x point stays fixed
        switch (shapeMotionPathLayer.MotionPath.ShapeType)
        {
            // Path and Feedback mirror the horizontal change onto the opposite side. Example: an
            // old left of 100 dragged to 80 moves the right edge out by 20.
            case ShapeMotionPathType.Path:
            case ShapeMotionPathType.Feedback:
                switch (dragEdge)
                {
                    case DragEdge.SizeL:
                    case DragEdge.SizeTL:
                    case DragEdge.SizeBL:
                        r = r + (layer.OldLocation.Left - l);
                        break;
                    case DragEdge.SizeR:
                    case DragEdge.SizeTR:
                    case DragEdge.SizeBR:
                        l = l - (r - layer.OldLocation.Right);
                        break;
                }
                break;
            case ShapeMotionPathType.Output:
                var startPoint = shapeMotionPathLayer.MotionPath.GetStartPoint(OldLocation);
                switch (dragEdge)
                {
                    case DragEdge.SizeL:
                    case DragEdge.SizeTL:
                    case DragEdge.SizeBL:
                        // Scales the far side by how much the dragged side moved relative to its
                        // distance from the start x. Example: left 0, right 300, start x 100, left
                        // dragged to -50: mLeft = -50 / -100 = 0.5 and r grows by 200 × 0.5 = 100,
                        // so the start stays at one third of the width (150 of 450).
                        var mLeft = (l - layer.OldLocation.Left) / (startPoint.X - layer.OldLocation.Left);
                        r = r - ((layer.OldLocation.Right - startPoint.X) * mLeft);
                        break;
                    case DragEdge.SizeR:
                    case DragEdge.SizeTR:
                    case DragEdge.SizeBR:
                        var mRight = (r - layer.OldLocation.Right) / (startPoint.X - layer.OldLocation.Right);
                        l = l - ((layer.OldLocation.Left - startPoint.X) * mRight);
                        break;
                }
                break;
            default:
                // Reached only for a ShapeType other than the four handled ones, since Input
                // already went to the base.
                throw new ArgumentOutOfRangeException();
        }


        return true;
    }



    protected override PointF GetFixedPoint(Layer layer, DragEdge dragEdge, RectangleF bounds)
    {
        //If not shapemotionpath layer use base
        var shapeMotionPathLayer = layer as ShapeMotionPathLayer;
        var shape = shapeMotionPathLayer?.Shape as IShapeMotionPath;
        // Non-shape-motion-path layers and Input shapes use the base anchor.
        if (shape == null || shape.ShapeType == ShapeMotionPathType.Input)
        {
            return base.GetFixedPoint(layer, dragEdge, bounds);
        }

        var shapePoint = shape.GetStartPoint(bounds);

        switch (dragEdge)
        {

            case DragEdge.SizeTR:
            case DragEdge.SizeTL:
            case DragEdge.SizeT:
                {
                    // For top-edge drags, Output anchors at the bottom edge below the start point,
                    // while Path and Feedback anchor at the bottom middle. Every other edge
                    // anchors at the start point itself.
                    if (shape.ShapeType == ShapeMotionPathType.Output)
                    {
                        return new PointF(shapePoint.X, bounds.Bottom);
                    }

                    return bounds.BottomMiddle();
                }
        }

        return shapePoint;
    }

    //Ensures that shape movement is symetrical along both axis'
    protected override float GetHorizontalSnapDistanceMultiplier(DragEdge draggedEdge, DragEdge actualSnappedEdge, bool aspectRatioLocked)
    {
        //Only horizontal when resizing horizontally sizing and actually resizing horizontaly
        if (!actualSnappedEdge.IsSizingHorizontally() || IsResizingIsometrically(draggedEdge) ||
            draggedEdge == DragEdge.Move) //For moving do not ignore existing horizontal distance
        {
            // Snaps that do not resize horizontally, isometric resizes and plain moves keep the
            // snap distance unchanged.
            return 1;
        }

        switch (MotionPath.ShapeType)
        {
            case ShapeMotionPathType.Input:
                return 1;
            case ShapeMotionPathType.Feedback:
            case ShapeMotionPathType.Path:
                // A locked ratio moves both sides in mirror fashion, so a snapped distance is
                // doubled.
                return aspectRatioLocked ? 2 : 1;
            case ShapeMotionPathType.Output:
                // Fraction of the width to the left of the start point. Example: at 0.25, a locked
                // snap on a left edge gives 1 / 0.25 = 4 and on a right edge 1.25. Unlocked snaps
                // on the opposite side give -0.25 when dragging left and -(4 - 1) = -3 when
                // dragging right.
                var startPointPercentage = (MotionPath.GetStartPoint(OldLocation).X -
                                            OldLocation.Left) / OldLocation.Width;

                if (aspectRatioLocked)
                {
                    if (actualSnappedEdge.IsSameSide(draggedEdge))
                    {
                        // Same-side snaps on a top corner keep the distance; others use the same
                        // left/right scaling as the opposite-side case.
                        return draggedEdge == DragEdge.SizeTL ||
                               draggedEdge == DragEdge.SizeTR
                                   ? 1f
                                   : actualSnappedEdge.IsSizingLeft()
                                       ? 1 / startPointPercentage
                                       : 1 + startPointPercentage;

                    }

                    return actualSnappedEdge.IsSizingLeft() ? 1 / startPointPercentage : 1 + startPointPercentage;
                }

                //If the same side or vertically aligned use normal multiplier
                var isSameSide = (draggedEdge.IsSizingLeft() && actualSnappedEdge.IsSizingLeft()) ||
                                 (!draggedEdge.IsSizingLeft() && !actualSnappedEdge.IsSizingLeft());
                var isVerticalTo = draggedEdge.IsVerticalTo(actualSnappedEdge);

                if (isVerticalTo || isSameSide)
                {
                    return 1;
                }

                return draggedEdge.IsSizingLeft() ? startPointPercentage * -1 : ((1.0f / startPointPercentage) - 1) * -1;
        }

        return base.GetHorizontalSnapDistanceMultiplier(draggedEdge, actualSnappedEdge, aspectRatioLocked);
    }

    private PointF GetHandleCenterPoint(RectangleF bounds)
    {
        // Chooses the bounds corner that the handle angle is measured from, by type and path
        // direction. Output and Input make the same choice.
        switch (MotionPath.ShapeType)
        {
            case ShapeMotionPathType.Output:
                return MotionPath.ReversePathDirection ? bounds.BottomLeft() : bounds.TopRight();
            case ShapeMotionPathType.Path:
                return MotionPath.ReversePathDirection ? bounds.BottomLeft() : bounds.BottomRight();
            case ShapeMotionPathType.Feedback:
                return MotionPath.ReversePathDirection ? bounds.TopLeft() : bounds.TopRight();
            case ShapeMotionPathType.Input:
                return MotionPath.ReversePathDirection ? bounds.BottomLeft() : bounds.TopRight();
            default:
                throw new ArgumentOutOfRangeException();
        }
    }
}
