using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Design.Shapes.MotionPaths.Layers;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using System;

namespace Zaldaren.Design.Shapes.MotionPaths;

/// <summary>
/// Represents a arc motion path.
/// </summary>
[Serializable]
public sealed class ArcMotionPath : DirectionMotionPath, IArcMotionPath
{
    /// <summary>
    /// Local name for the <see cref="ArcMotionPath"/> type.
    /// </summary>
    public new const string LocalName = "arcPath";

    /// <summary>
    /// Gets the name of the xml element/root for this object
    /// </summary>
    protected override XName XName => LocalName;

    /// <summary>
    /// Represents the layer type for this time manager.
    /// </summary>
    protected override Type LayerType => typeof(ArcMotionPathLayer);

    /// <summary>
    /// Gets the icon name of the <see cref="TimeManagerCollection"/>
    /// </summary>
    protected override StockImages TimeLayerIconType => StockImages.MotionPathArc;

    /// <summary>
    /// Represents the default name for this instance when calling <see cref="CreateTimeLayerManager"/>
    /// </summary>
    protected override string DefaultTypeName => Properties.Resources.ArcMotionPathArcMotionPath;
    #region Initialize

    /// <summary>
    /// Initializes a new instance of the <see cref="ArcMotionPath" /> class.
    /// </summary>
    public ArcMotionPath()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ArcMotionPath"/> class.
    /// </summary>
    /// <param name="other"></param>
    /// <param name="copyOptions"></param>
    public ArcMotionPath(ArcMotionPath other, CopyOptions copyOptions) : base(other, copyOptions)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ArcMotionPath" /> class.
    /// </summary>
    /// <param name="xelement">Xml element representing the ArcMotionPath</param>
    /// <param name="context">xml context</param>
    public ArcMotionPath(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ArcMotionPath"/> class.
    /// </summary>
    /// <param name="info"></param>
    /// <param name="context"></param>
    public ArcMotionPath(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
    #endregion

    #region Methods

    /// <summary>
    /// Return the path object based on the given bounds.
    /// </summary>
    /// <param name="bounds">the bounds to use to create the path.</param>
    /// <returns>A new path object.</returns>
    public override GraphicsPath GetPath(RectangleF bounds)
    {
        // Control points of the right-hand half of the arc on a unit square; the other half is
        // mirrored from these, so changing one changes both.
        PointF p0 = new PointF(0.26806f, 0.74236f);
        PointF p1 = new PointF(0.32431f, 0.90972f);
        PointF p2 = new PointF(0.40417f, 1f);
        PointF p3 = new PointF(0.5f, 1f);

        PointF startPoint = GetStartPoint(bounds);

        PointF endPoint = GetEndPoint(bounds);

        GraphicsPath gp = new GraphicsPath();
        // Left and Up are built as Right and Down shapes and then rotated, so only two point
        // layouts need to be kept.
        if (Direction is MotionPathDirection.Right or MotionPathDirection.Left)
        {
            // A straight lead-in from the start point to the first Bezier point keeps the figure
            // joined; without it the path would begin mid-curve.
            gp.AddLine(startPoint, new PointF(startPoint.X + (bounds.Width * p0.X), startPoint.Y + (bounds.Height * p0.Y)));
            // Seven points give two cubic Bezier segments sharing p3 at (0.5, 1). The second
            // segment mirrors x as 1 - x, so with width 240 the arc leaves at x 64.3 and returns
            // at x 175.7.
            gp.AddBeziers(new[] { new PointF(startPoint.X + (bounds.Width * p0.X), startPoint.Y + (bounds.Height * p0.Y)),
                new PointF(startPoint.X + (bounds.Width * p1.X), startPoint.Y + (bounds.Height * p1.Y)),
                new PointF(startPoint.X + (bounds.Width * p2.X), startPoint.Y + (bounds.Height * p2.Y)),
                new PointF(startPoint.X + (bounds.Width * p3.X), startPoint.Y + (bounds.Height * p3.Y)),
                new PointF(startPoint.X + (bounds.Width * (1 - p2.X)), startPoint.Y + (bounds.Height * p2.Y)),
                new PointF(startPoint.X + (bounds.Width * (1 - p1.X)), startPoint.Y + (bounds.Height * p1.Y)),
                new PointF(startPoint.X + (bounds.Width * (1 - p0.X)), startPoint.Y + (bounds.Height * p0.Y)) });
            // Closes the figure from the mirrored first point to the end point.
            gp.AddLine(new PointF(startPoint.X + (bounds.Width * (1 - p0.X)), startPoint.Y + (bounds.Height * p0.Y)), endPoint);

            // Left is the Right arc turned 180 degrees about the bottom centre. Reverse then
            // restores start-to-end order, which the turn would otherwise swap.
            if(Direction == MotionPathDirection.Left)
            {
                using Matrix m = new Matrix();
                m.RotateAt(180, new PointF(bounds.Center().X, bounds.Bottom));
                gp.Transform(m);
                gp.Reverse();
            }
        }
        else
        {
            // Swapping x and y turns the horizontal arc into a vertical one. For example, p2
            // (0.40417, 1) becomes (1, 0.40417), so the bulge lies on the right edge.
            p0 = FlipPoint(p0);
            p1 = FlipPoint(p1);
            p2 = FlipPoint(p2);
            p3 = FlipPoint(p3);


            gp.AddLine(startPoint, new PointF(startPoint.X + (bounds.Width * p0.X), startPoint.Y + (bounds.Height * p0.Y)));                        

            // The mirror is now on y (1 - y) rather than x, matching the swapped axes.
            gp.AddBeziers(new[] { new PointF(startPoint.X + (bounds.Width * p0.X), startPoint.Y + (bounds.Height * p0.Y)),
                new PointF(startPoint.X + (bounds.Width * p1.X), startPoint.Y + (bounds.Height * p1.Y)),
                new PointF(startPoint.X + (bounds.Width * p2.X), startPoint.Y + (bounds.Height * p2.Y)),
                new PointF(startPoint.X + (bounds.Width * p3.X), startPoint.Y + (bounds.Height * p3.Y)),
                new PointF(startPoint.X + (bounds.Width * p2.X), startPoint.Y + (bounds.Height * (1 - p2.Y))),
                new PointF(startPoint.X + (bounds.Width * p1.X), startPoint.Y + (bounds.Height * (1 - p1.Y))),
                new PointF(startPoint.X + (bounds.Width * p0.X), startPoint.Y + (bounds.Height * (1 - p0.Y))) });

            gp.AddLine(new PointF(startPoint.X + (bounds.Width * p0.X), startPoint.Y + (bounds.Height * (1 - p0.Y))), endPoint);

            // Down is the Up arc turned 180 degrees about the right-edge centre, then reversed so
            // the path still runs start to end.
            if(Direction == MotionPathDirection.Down)
            {
                using Matrix m = new Matrix();
                m.RotateAt(180, new PointF(bounds.Right, bounds.Center().Y));
                gp.Transform(m);
                gp.Reverse();
            }
        }        

        return gp;
    }

    /// <summary>
    /// Get the handle location of the given endpoint.
    /// </summary>
    /// <param name="motionPathEndpointType">The endpoint to get the handle location for.</param>
    /// <returns>location of endpoint handle.</returns>
    public override PointF GetHandleLocation(MotionPathEndpointType motionPathEndpointType)
    {
        // Handles sit at the path's start and end points, turned with the path's rotation. Only
        // Start and End are valid.
        switch (motionPathEndpointType)
        {
            case MotionPathEndpointType.Start:
                return ImagingHelper.RotatePoint(GetStartPoint(Location), ImagingHelper.CenterPt(Location), Rotation);
            case MotionPathEndpointType.End:
                return ImagingHelper.RotatePoint(GetEndPoint(Location), ImagingHelper.CenterPt(Location), Rotation);
            default:
                throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Called internally in response to <see cref="IArcMotionPath.SetHandleLocation"/>.
    /// </summary>
    /// <param name="motionPathEndpointType">The endpoint to set the location of.</param>
    /// <param name="newLocation">new location.</param>
    protected override void SetHandleLocationInternal(MotionPathEndpointType motionPathEndpointType,
        PointF newLocation)
    {
        // Endpoints are taken from the unrotated bounds and then rotated, so the fixed handle is
        // found in the same space as newLocation.
        PointF startPoint = GetStartPoint(Location);
        PointF endPoint = GetEndPoint(Location);

        // Calculate the center point in screen coordinates
        PointF centerPoint = ImagingHelper.CenterPt(Location);

        // Rotate start and end points around the center
        PointF rotatedStartPoint = ImagingHelper.RotatePoint(startPoint, centerPoint, Rotation);
        // The handle not being dragged stays put; everything else is rebuilt around it.
        PointF rotatedEndPoint = ImagingHelper.RotatePoint(endPoint, centerPoint, Rotation);

        // Calculate the new rotation angle based on the screen points
        PointF fixedPoint = (motionPathEndpointType == MotionPathEndpointType.Start) ? rotatedEndPoint : rotatedStartPoint;

        // Calculate a new angle from the fixedPoint to the originalLocation and swap to make counter clockwise
        float currentRotation = motionPathEndpointType == MotionPathEndpointType.End ? ImagingHelper.CalcAngle(fixedPoint, newLocation) : ImagingHelper.CalcAngle(newLocation, fixedPoint) ;

        // subtract any current rotation
        currentRotation -= ImagingHelper.CalcAngle(startPoint, endPoint);

        // Calculate the distance between the fixedPoint and the newLocation
        float adjPoint = newLocation.X - fixedPoint.X;
        // The drag vector runs from the fixed point to the new location. Its length becomes the
        // arc's new span.
        float oppPoint = newLocation.Y - fixedPoint.Y;

        // Example: a fixed point at (0, 0) and a drag to (30, 40) give a span of 50.
        double hypotenuse = Math.Sqrt(Math.Pow(adjPoint, 2) + Math.Pow(oppPoint, 2));

        // Calc new rotation
        PointF centerPoint2 = CalculateNewCenterPoint(motionPathEndpointType, Direction, fixedPoint, Location, hypotenuse, currentRotation);

        // And new start point (account for left/up direction)
        PointF newStartPoint = CalculateNewStartPoint(motionPathEndpointType, Direction, fixedPoint, centerPoint2, currentRotation, Location, hypotenuse);

        // The unobstructed direction should stay constant
        SizeF newSize = Direction is MotionPathDirection.Right or MotionPathDirection.Left ? new SizeF((float)hypotenuse, Location.Height) : new SizeF(Location.Width, (float)hypotenuse);

        // update bounds
        Location = new RectangleF(newStartPoint, newSize);

        // Rotation is set after Location because the new bounds were computed for this angle.
        SetRotation(currentRotation);
    }

    /// <summary>
    /// Returns the start point for this motion path.
    /// </summary>
    /// <param name="bounds">The bounds to use when calculating start.</param>
    /// <param name="direction">Alternative direction to use for calculation</param>
    /// <returns>Start point</returns>
    internal override PointF GetStartPoint(RectangleF bounds, MotionPathDirection? direction)
    {
        // A null direction means the path's current Direction.
        MotionPathDirection calculatedDirection = direction ?? Direction;

        return calculatedDirection switch
        {
            MotionPathDirection.Right => bounds.TopLeft(),
            MotionPathDirection.Down => bounds.TopRight(),
            MotionPathDirection.Up => bounds.TopLeft(),
            MotionPathDirection.Left => bounds.BottomLeft(),
            _ => throw new NotSupportedException(),
        };
    }

    /// <summary>
    /// Returns the end point for this motion path.
    /// </summary>
    /// <param name="bounds">The bounds to use when calculating the end point.</param>
    /// <param name="direction">Alternative direction to use for calculation</param>
    /// <returns>end point</returns>
    internal override PointF GetEndPoint(RectangleF bounds, MotionPathDirection? direction = default)
    {
        MotionPathDirection calculatedDirection = direction ?? Direction;

        return calculatedDirection switch
        {
            MotionPathDirection.Right => bounds.TopRight(),
            MotionPathDirection.Down => bounds.BottomRight(),
            MotionPathDirection.Up => bounds.BottomLeft(),
            MotionPathDirection.Left => bounds.BottomRight(),
            _ => throw new NotSupportedException(),
        };
    }

    /// <summary>
    /// Updates the bounds based on a new direction
    /// </summary>
    /// <param name="pathDirection">Path direction</param>
    protected override void UpdateBoundsFromDirection(MotionPathDirection pathDirection)
    {
        // These are the default bounds for each direction: 240 by 40 for horizontal, 70 by 180 for
        // vertical. Down and Left sit at negative offsets so the start point lands at the origin.
        switch (pathDirection)
        {
            case MotionPathDirection.Right:
                //x: 0, y: 0, width: 240, height: 40
                _location = RectangleF.FromLTRB(0, 0, 240, 40);
                break;
            case MotionPathDirection.Down:
                //x: -70, y: 0, width: 70, height: 180,
                _location = RectangleF.FromLTRB(-70, 0, 0, 180);
                break;
            case MotionPathDirection.Up:
                //x: 0, y: 0, width: 70, height: 180
                _location = RectangleF.FromLTRB(0, 0, 70, 180);
                break;
            case MotionPathDirection.Left:
                //x: 0, y: -40, width: 240, height: 40
                _location = RectangleF.FromLTRB(0, -40, 240, 0);
                break;
            default:
                throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Calculates a new center point based on the rotation of the path and the fixed location
    /// </summary>
    /// <param name="movingEndpointType">The moving point</param>
    /// <param name="direction">Path direction</param>
    /// <param name="fixedPoint">The fixed point</param>
    /// <param name="location">Location of fixed point bounds</param>
    /// <param name="hypotenuse">Distance from start to end of path</param>
    /// <param name="rotation">Rotation of path</param>
    /// <returns>New center point</returns>
    private static PointF CalculateNewCenterPoint(MotionPathEndpointType movingEndpointType, MotionPathDirection direction, PointF fixedPoint, RectangleF location, double hypotenuse, float rotation)
    {
        // The offsets go from the fixed point to the centre of the unrotated bounds. Along the arc
        // the offset is half the span; across it, half the current thickness.
        float centerPointXAdj = 0;
        float centerPointYAdj = 0;

        // The unobstructed direction should stay constant
        switch (direction)
        {
            case MotionPathDirection.Right:
            case MotionPathDirection.Left:
                centerPointXAdj = (float)hypotenuse / 2;
                centerPointYAdj = location.Height / 2f;
                break;
            case MotionPathDirection.Down:
            case MotionPathDirection.Up:
                centerPointXAdj = location.Width / 2;
                centerPointYAdj = (float)hypotenuse / 2;
                break;
        }

        // Signs depend on which corner the fixed point is for this direction, and on which handle
        // is moving. Flipping any of them puts the centre on the wrong side of the fixed point.
        switch (direction)
        {
            case MotionPathDirection.Down:
                centerPointXAdj *= -1;
                if (movingEndpointType == MotionPathEndpointType.Start)
                {
                    centerPointYAdj *= -1;
                }
                break;
            case MotionPathDirection.Up:
                if (movingEndpointType == MotionPathEndpointType.Start)
                {
                    centerPointYAdj *= -1;
                }
                break;
            case MotionPathDirection.Left:
                centerPointYAdj *= -1;
                if (movingEndpointType == MotionPathEndpointType.Start)
                {
                    centerPointXAdj *= -1;
                }
                break;
            case MotionPathDirection.Right:
                if (movingEndpointType == MotionPathEndpointType.Start)
                {
                    centerPointXAdj *= -1;
                }
                break;
        }

        // The centre is then turned about the fixed point by the new rotation, so it stays at the
        // same distance in the rotated frame.
        return ImagingHelper.RotatePoint(new PointF(fixedPoint.X + centerPointXAdj, fixedPoint.Y + centerPointYAdj), fixedPoint, rotation);
    }

    /// <summary>
    /// Calculates the new start point based on the direction and the fixed point.
    /// </summary>
    /// <param name="movingEndpointType">the point to adjust</param>
    /// <param name="direction">The direction</param>
    /// <param name="fixedPoint">The fixed point</param>
    /// <param name="centerPoint">The center point of the arc</param>
    /// <param name="rotation">Rotation of arc</param>
    /// <param name="location">Location of fixed point</param>
    /// <param name="hypotenuse">Distance between start and end points</param>
    /// <returns></returns>
    private static PointF CalculateNewStartPoint(MotionPathEndpointType movingEndpointType, MotionPathDirection direction, PointF fixedPoint, PointF centerPoint, float rotation, RectangleF location,
        double hypotenuse)
    {
        PointF startPoint;
        switch (movingEndpointType)
        {
            case MotionPathEndpointType.Start:
                // Undoing the rotation about the new centre gives the fixed point in unrotated
                // space.
                PointF tmpStart = ImagingHelper.RotatePoint(fixedPoint, centerPoint, -rotation);

                if (direction is MotionPathDirection.Down or MotionPathDirection.Up)
                {
                    // When Start moves, the fixed point is the end point, so the start lies one
                    // span back along the arc's axis: y for vertical, x for horizontal.
                    startPoint = new PointF(tmpStart.X, (float)(tmpStart.Y - hypotenuse));
                }
                else
                {
                    startPoint = new PointF((float)(tmpStart.X - hypotenuse), tmpStart.Y);
                }
                break;
            case MotionPathEndpointType.End:
                // When End moves, the fixed point is the start point itself.
                startPoint = ImagingHelper.RotatePoint(fixedPoint, centerPoint, -rotation);
                break;
            default:
                throw new NotSupportedException();
        }

        // Converts the start point into the top-left of the bounds for directions whose start is
        // not the top-left corner.
        return AdjustStartPointForDirection(startPoint, direction, location);
    }

    /// <summary>
    /// Adjusts the start point based on the direction.
    /// </summary>
    /// <param name="startPoint">The start point</param>
    /// <param name="direction">The direction</param>
    /// <param name="location">Bounds used when creating start point</param>
    /// <returns>Adjusted start point</returns>
    private static PointF AdjustStartPointForDirection(PointF startPoint, MotionPathDirection direction,  RectangleF location)
    {
        // Left starts at bottom-left, so the top is one height higher. Down starts at top-right,
        // so the left is one width back.
        switch (direction)
        {
            case MotionPathDirection.Right:
            case MotionPathDirection.Up:
                return startPoint;
            case MotionPathDirection.Left:
                return new PointF(startPoint.X, startPoint.Y - location.Height);
            case MotionPathDirection.Down:
                return new PointF(startPoint.X - location.Width, startPoint.Y);
            default:
                throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Flips a point on the unit square 
    /// </summary>
    /// <param name="pointToFlip">The point to flip</param>
    /// <returns>Flipped point</returns>
    private static PointF FlipPoint(PointF pointToFlip)
    {
        // Swaps x and y, which mirrors the point across the diagonal of the unit square.
        return new PointF(pointToFlip.Y, pointToFlip.X);
    }
    #endregion
}
