/*
 * Interactive editing layer for a turn motion path, in which dragging the content rotates the
 * shape about its start point. OnMouseDown stores an angle offset from the cursor, and
 * CalcNewLocation adds it to the cursor angle, snaps the result and derives the bounds from the
 * rotation. The path's Direction decides which edge gives the reference point and which corner
 * gives the handle.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;

namespace Zaldaren.Design.Shapes.MotionPaths.Layers;

internal sealed class TurnMotionPathLayer : OffsetRotationMotionPathLayer
{

    /// <summary>
    /// Set on each mouse down and read during the following content drag.
    /// </summary>
    private float rotationOffset;

    /// <summary>
    /// Null when the shape is not an ITurnMotionPath.
    /// </summary>
    protected override IDirectionMotionPath MotionPath => Shape as ITurnMotionPath;

    public TurnMotionPathLayer(Zaldaren.Drawing.Imaging.Layers layers, IShape shape) : base(layers, shape)
    {
    }

    public override RectangleF GetDrawLocation(RectangleF defaultLocation)
    {
        return defaultLocation;
    }

    protected override bool CalcNewLocation(Layer layer, DragEdge dragedge, MouseEventArgs e, bool snap,
        float? fixedWidth, float? fixedHeight, out RectangleF newlocation, out float newrotation, bool focused, float angle = 0)
    {
        // Only a content drag rotates; other edges keep the base behavior.
        if (dragedge != DragEdge.Content)
        {
            return base.CalcNewLocation(layer, dragedge, e, snap, fixedWidth, fixedHeight, out newlocation,
                out newrotation, focused, angle);
        }

        //Rotate in original bounds
        newrotation = ImagingHelper.NormalizeAngle(ImagingHelper.CalcAngle(ApparentStartPoint, e.Location) + rotationOffset);

        //snap angle
        SnapToAngle(ref newrotation);

        //Re-calculate Location based on rotation point being fixed
        newlocation = GetLocationForRotation(newrotation);

        return true;
    }


    protected override void OnMouseDown(MouseEventArgs e)
    {
        var point = new PointF(Location.X + Math.Abs(Location.Width / 2.0f), Location.Y);

        // The reference point is the top middle of the bounds, or the bottom middle for the Down
        // and DownRight directions.
        if (MotionPath.Direction == MotionPathDirection.Down || MotionPath.Direction == MotionPathDirection.DownRight)
        {
            point = new PointF(point.X, Location.Bottom);
        }

        //Rotate points tobe similar to selection box
        var l = ImagingHelper.RotatePoint(point,
            ImagingHelper.CenterPt(Location), Rotation);
        //Calculate angle of point for rotating start point about selection box center
        var angle = ImagingHelper.CalcAngle(ApparentStartPoint, l);

        //relative to selection box
        var angle2 = ImagingHelper.CalcAngle(ApparentStartPoint, e.Location);

        // With the path reversed, the offset is Rotation minus the cursor angle, so the first drag
        // step gives angle2 + Rotation - angle2 = Rotation and the shape does not jump.
        if (MotionPath.ReversePathDirection)
        {
            rotationOffset = Rotation - angle2;
        }
        else
        {
            //Adjusted by 90 because wedge is vertical not horizontal
            rotationOffset = angle - angle2 - 90;
        }

        base.OnMouseDown(e);
    }


    protected override void DrawMotionPath(Graphics graphics, RectangleF bounds)
    {
        // Draws the turn path geometry for these bounds with the motion-path pen.
        using (var p = CreateMotionPathPen())
        using (var path = MotionPath.GetPath(bounds))
        {
            graphics.DrawPath(p, path);
        }
    }

    protected override PointF GetHandleCenterPoint(RectangleF bounds)
    {
        // Top-right by default. Left, Down and DownRight use other corners, and any other
        // direction keeps top-right.
        var point = bounds.TopRight();
        switch (MotionPath.Direction)
        {
            case MotionPathDirection.Left:
                point = bounds.BottomLeft();
                break;
            case MotionPathDirection.Down:
                point = bounds.BottomRight();
                break;
            case MotionPathDirection.DownRight:
                point = bounds.TopLeft();
                break;
        }

        return point;
    }
}
