/*
 * Turns the VML path strings of PowerPoint motion-path animations into geometry. For the preset
 * shapes it derives a signed bounding rectangle and a rotation in degrees; for custom paths it
 * picks a path type and a scaled point list. Each calculation reads numeric pairs with VmlReader,
 * scales them by the target size and then measures fixed point indices of the preset outline. A
 * preset's rotation compares its base line with edges of the rectangle its bounds method produced,
 * so bounds are computed first and then passed in as calculatedBounds.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Design.Animations;
using Zaldaren.Drawing;
using Zaldaren.Enums;

namespace ElbeLia.Import.PowerPoint.MotionPaths;

public static class MotionPathHelper
{
    /// <summary>
    /// Lists the seven preset kinds that LocationFromVml and RotationFromVml dispatch on; both
    /// throw NotImplementedException for any other kind.
    /// </summary>
    public static bool Supported(ShapeMotionAnimation motionPathType)
    {
        return motionPathType switch
        {
            ShapeMotionAnimation.Lines or
                ShapeMotionAnimation.Arcs or
                ShapeMotionAnimation.Turns or
                ShapeMotionAnimation.Circle or
                ShapeMotionAnimation.Square or
                ShapeMotionAnimation.EqualTriangle or
                ShapeMotionAnimation.Trapezoid => true,
            _ => false
        };
    }

    /// <summary>
    /// Returns the preset's bounds in target-size units. Width and height may be negative, because
    /// the sign records which way the shape faces, and the rotation methods read a negative height
    /// as an extra half turn. Turns and Arcs need a direction, and a direction their switch does
    /// not list yields RectangleF.Empty.
    /// </summary>
    public static RectangleF LocationFromVml(ShapeMotionAnimation motionPathType, string vmlString, Size targetSize, MotionPathDirection? direction = null)
    {
        switch (motionPathType)
        {
            case ShapeMotionAnimation.Lines:
                return CreateLinePathBoundsFromVmlString(vmlString, targetSize);
            case ShapeMotionAnimation.Turns:
                // A missing direction is logged and falls back to Down, so import continues
                // instead of failing.
                PowerPointImportLog.Assert(direction != null, "Direction not set");
                return CreateTurnPathBoundsFromVmlString(vmlString, targetSize, direction ?? MotionPathDirection.Down);
            case ShapeMotionAnimation.Circle:
                return CreateCirclePathBoundsFromVmlString(vmlString, targetSize);
            case ShapeMotionAnimation.Arcs:
                PowerPointImportLog.Assert(direction != null, "Direction not set");
                return CreateArcPathBoundsFromVmlString(vmlString, targetSize, direction ?? MotionPathDirection.Down);
            case ShapeMotionAnimation.Trapezoid:
                return CreateTrapezoidPathBoundsFromVmlString(vmlString, targetSize);
            case ShapeMotionAnimation.EqualTriangle:
                return CreateEqualTrianglePathBoundsFromVmlString(vmlString, targetSize);
            case ShapeMotionAnimation.Square:
                return CreateSquarePathBoundsFromVmlString(vmlString, targetSize);
            default:
                throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Returns degrees. Lines always give 0, and every other kind gives 0 when calculatedBounds is
    /// null, so pass the rectangle LocationFromVml returned for the same string, size and
    /// direction.
    /// </summary>
    public static float RotationFromVml(ShapeMotionAnimation motionPathType, string vmlString, Size targetSize, MotionPathDirection? direction = null, RectangleF? calculatedBounds = null)
    {
        switch (motionPathType)
        {
            case ShapeMotionAnimation.Lines:
                return 0.0f;
            case ShapeMotionAnimation.Turns:
                PowerPointImportLog.Assert(direction != null, "Direction not set");
                // The fallback here is Down, the same as LocationFromVml uses for turns,
                // so the two agree when no direction is given.
                return CreateTurnPathRotationFromVmlString(vmlString, targetSize, direction ?? MotionPathDirection.Down, calculatedBounds);
            case ShapeMotionAnimation.Circle:
                return CreateCirclePathRotationFromVmlString(vmlString, targetSize, calculatedBounds);
            case ShapeMotionAnimation.Arcs:
                PowerPointImportLog.Assert(direction != null, "Direction not set");
                return CreateArcPathRotationFromVmlString(vmlString, targetSize, direction ?? MotionPathDirection.Down, calculatedBounds);
            case ShapeMotionAnimation.Trapezoid:
                return CreateTrapezoidPathRotationFromVmlString(vmlString, targetSize, calculatedBounds);
            case ShapeMotionAnimation.EqualTriangle:
                return CreateEqualTrianglePathRotationFromVmlString(vmlString, targetSize, calculatedBounds);
            case ShapeMotionAnimation.Square:
                return CreateSquarePathRotationFromVmlString(vmlString, targetSize, calculatedBounds);
            default:
                throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Classifies by uppercase command letters anywhere in the string: both L and C give Scribble,
    /// C alone gives Curve, and L alone gives Freeform. Lowercase letters are not matched, so a
    /// string that uses only lowercase commands throws.
    /// </summary>
    public static CustomMotionPathType PathTypeFromVml(string vmlString)
    {
        if (vmlString.Contains("L") && vmlString.Contains("C"))
        {
            return CustomMotionPathType.Scribble;
        }

        if (vmlString.Contains("C"))
        {
            return CustomMotionPathType.Curve;
        }

        if (vmlString.Contains("L"))
        {
            return CustomMotionPathType.Freeform;
        }

        throw new NotImplementedException("Invalid custom motion path vml string, could not match to a path type.");
    }

    /// <summary>
    /// For Scribble and Curve it walks the typed segments. Origin and Line points are copied, each
    /// Curve is flattened into line points, and a Z repeats the first origin point so the outline
    /// returns to its start; End segments add nothing. Freeform reads every numeric pair directly.
    /// Either way, coordinates are scaled by targetSize only at the end.
    /// </summary>
    public static PointF[] PathPointsFromVml(string vmlString, Size targetSize, CustomMotionPathType forType)
    {
        if (forType == CustomMotionPathType.Scribble || forType == CustomMotionPathType.Curve)
        {
            var segments = VmlReader.GetSegmentsFromVmlString(vmlString);
            var points = new List<PointF>();
            const int pointsPerCurveSegment = 17;
            var bezierHelper = new Zaldaren.Drawing.Imaging.Shapes.BezierHelper(pointsPerCurveSegment, 0.0000001f, 0.25f);
            for (int i = 0; i < segments.Length; i++)
            {
                var segment = segments[i];
                if (segment.SegmentType == VmlSegmentType.Origin || segment.SegmentType == VmlSegmentType.Line)
                {
                    points.AddRange(segment.Points);
                }
                else if (segment.SegmentType == VmlSegmentType.Curve)
                {
                    // The previous segment's last point is the curve's start, and the segment's
                    // three points complete the cubic Bezier.
                    var lastPoint = segments[i - 1].Points.Last();
                    var curvePoints = bezierHelper.LineSegmentsFromBicubicBezier(lastPoint, segment.Points[0], segment.Points[1], segment.Points[2], true);
                    points.AddRange(curvePoints);
                }
                else if (segment.SegmentType == VmlSegmentType.ClosedEnd)
                {
                    var originSegment = segments.First(x => x.SegmentType == VmlSegmentType.Origin);
                    points.Add(originSegment.Points[0]);
                }
            }
            return VmlReader.TransformPoints(points.ToArray(), targetSize);
        }
        return VmlReader.TransformPoints(VmlReader.GetPointsFromVmlString(vmlString), targetSize);
    }

    /// <summary>
    /// Euclidean distance; for example, (0,0) to (3,4) is 5.
    /// </summary>
    private static float GetPythagoreanDistance(PointF point1, PointF point2)
    {
        return (float) Math.Sqrt(Math.Pow(point2.X - point1.X, 2) + Math.Pow(point2.Y - point1.Y, 2));
    }

    /// <summary>
    /// Gives the unsigned angle in degrees between the two lines' direction vectors, taken as the
    /// arc cosine of their dot product over the product of their lengths. The result lies between 0
    /// and 180, and callers add the sign from the base line's slope. Example: directions (1,0) and
    /// (0,1) give acos(0) = 90.
    /// </summary>
    private static double GetAngle(Line line1, Line line2)
    {
        var line1Diff = new { x = (line1.Point2.X - line1.Point1.X), y = (line1.Point2.Y - line1.Point1.Y) };
        var line2Diff = new { x = (line2.Point2.X - line2.Point1.X), y = (line2.Point2.Y - line2.Point1.Y) };

        var radians = Math.Acos((line1Diff.x * line2Diff.x + line1Diff.y * line2Diff.y) / 
                                (Math.Sqrt(Math.Pow(line1Diff.x, 2) + Math.Pow(line1Diff.y, 2)) * Math.Sqrt(Math.Pow(line2Diff.x, 2) + Math.Pow(line2Diff.y, 2))));

        return radians * (180 / Math.PI);
    }

    /// <summary>
    /// Uses only the first two points. The rectangle starts at the first point, and its width and
    /// height are the signed offsets to the second. Example: (10,20) to (40,10) gives X 10, Y 20,
    /// width 30, height -10.
    /// </summary>
    private static RectangleF CreateLinePathBoundsFromVmlString(string vmlString, Size targetSize)
    {
        var points = VmlReader.TransformPoints(VmlReader.GetPointsFromVmlString(vmlString), targetSize);
        var width = points[1].X - points[0].X;
        var height = points[1].Y - points[0].Y;
        return new RectangleF(points[0].X, points[0].Y, width, height);
    }

    /// <summary>
    /// Needs at least six points. The leg from point 0 to 1 and the leg from point 4 to 5 give the
    /// two half-extents, and the rectangle is centered on the midpoint of points 0 and 5. Up and
    /// Down put the first leg across; DownRight and UpRight swap the legs. Example for Down: center
    /// (50,50), legs 10 and 20, both signs 1, gives (40,30,20,40).
    /// </summary>
    private static RectangleF CreateTurnPathBoundsFromVmlString(string vmlString, Size targetSize, MotionPathDirection direction)
    {
        var isHorizontal = direction == MotionPathDirection.Up || direction == MotionPathDirection.Down;

        var points = VmlReader.TransformPoints(VmlReader.GetPointsFromVmlString(vmlString), targetSize);
        var width = GetPythagoreanDistance(points[0], points[1]);
        var height = GetPythagoreanDistance(points[4], points[5]);

        var centerPoint = new PointF((points[0].X + points[5].X) / 2, (points[0].Y + points[5].Y) / 2);

        // Each sign is -1 or 1, taken from the direction a chosen leg runs. Multiplying the sizes
        // by it lets width or height go negative so the shape is mirrored.
        var xDirectionValue = isHorizontal
            ? points[1].X - points[0].X < 0 ? -1 : 1
            : points[5].X - points[4].X < 0 ? -1 : 1;

        var yDirectionValue = isHorizontal
            ? points[5].Y - points[4].Y < 0 ? -1 : 1
            : points[1].Y - points[0].Y < 0 ? -1 : 1;

        switch (direction)
        {
            case MotionPathDirection.Down:
                return new RectangleF(centerPoint.X - (width * xDirectionValue),
                    centerPoint.Y - (height * yDirectionValue),
                    width * 2 * xDirectionValue, height * 2 * yDirectionValue);
            
            // Up negates the height term, so with a positive y sign the height comes out negative
            // and the rotation gains 180 degrees.
            case MotionPathDirection.Up:
                return new RectangleF(centerPoint.X - (width * xDirectionValue),
                    centerPoint.Y - ((-1 * height) * yDirectionValue),
                    width * 2 * xDirectionValue,  height * -2 * yDirectionValue);

            case MotionPathDirection.DownRight:
                return new RectangleF(centerPoint.X - (height * xDirectionValue),
                    centerPoint.Y - (width * yDirectionValue),
                    height * 2 * xDirectionValue, width * 2 * yDirectionValue);

            case MotionPathDirection.UpRight:
                return new RectangleF(centerPoint.X - (height * xDirectionValue),
                    centerPoint.Y - ((-1 * width) * yDirectionValue),
                    height * 2 * xDirectionValue, width * -2 * yDirectionValue);
        }

        // Left, Right and any other unlisted direction end here.
        return RectangleF.Empty;
    }

    /// <summary>
    /// Takes the angle between the first leg and an edge of the bounds: the top edge for Up and
    /// Down, the left edge otherwise. The angle is signed by the leg's slope and gains 180 when the
    /// bounds height is negative. For UpRight the leg runs from point 1 back to point 0.
    /// </summary>
    private static float CreateTurnPathRotationFromVmlString(string vmlString, Size targetSize, MotionPathDirection direction, RectangleF? calculatedBounds)
    {
        var isHorizontal = direction == MotionPathDirection.Up || direction == MotionPathDirection.Down;

        if (calculatedBounds == null)
        {
            return 0.0f;
        }

        var points = VmlReader.TransformPoints(VmlReader.GetPointsFromVmlString(vmlString), targetSize);
        var baseLine = direction == MotionPathDirection.UpRight
            ? new Line(points[1], points[0])
            : new Line(points[0], points[1]);

        var relativeLine = isHorizontal
            ? new Line(calculatedBounds.Value.X, calculatedBounds.Value.Y, calculatedBounds.Value.Right, calculatedBounds.Value.Y)
            : new Line(calculatedBounds.Value.X, calculatedBounds.Value.Y, calculatedBounds.Value.X, calculatedBounds.Value.Bottom);

        var rotation = GetAngle(baseLine, relativeLine);
        // Line.Slope is 0 for a vertical leg, so a vertical leg never flips the sign.
        if (isHorizontal && baseLine.Slope < 0)
        {
            rotation *= -1.0;
        }
        else if (!isHorizontal && baseLine.Slope > 0)
        {
            rotation *= -1.0;
        }

        if (calculatedBounds.Value.Height < 0)
        {
            rotation += 180;
        }

        return (float) rotation;
    }

    /// <summary>
    /// Needs at least ten points. The center is the midpoint of points 0 and 6. The distance from
    /// point 0 to the center sets the vertical half-extent, and the distance from point 9 sets the
    /// horizontal one. Example: center (100,100), point-0 distance 30 and point-9 distance 20 give
    /// (80,70,40,60). Width and height are never negative here.
    /// </summary>
    private static RectangleF CreateCirclePathBoundsFromVmlString(string vmlString, Size targetSize)
    {
        var points = VmlReader.TransformPoints(VmlReader.GetPointsFromVmlString(vmlString), targetSize);

        var centerPoint = new PointF((points[0].X + points[6].X) / 2, (points[0].Y + points[6].Y) / 2);
        var width = GetPythagoreanDistance(points[0], centerPoint);
        var height = GetPythagoreanDistance(points[9], centerPoint);

        return new RectangleF(centerPoint.X - height, centerPoint.Y - width, height * 2, width * 2);
    }

    /// <summary>
    /// Measures the line from point 9 to point 3 against the bounds' top edge and negates the
    /// result, which gives a value between -180 and 0. No slope or height correction is applied.
    /// </summary>
    private static float CreateCirclePathRotationFromVmlString(string vmlString, Size targetSize, RectangleF? calculatedBounds)
    {
        if (calculatedBounds == null)
        {
            return 0.0f;
        }

        var points = VmlReader.TransformPoints(VmlReader.GetPointsFromVmlString(vmlString), targetSize);
        var baseLine = new Line(new PointF(points[9].X, points[9].Y), new PointF(points[3].X, points[3].Y));
        var relativeLine = new Line(calculatedBounds.Value.Location, new PointF(calculatedBounds.Value.Right, calculatedBounds.Value.Top));
        return ((float) GetAngle(baseLine, relativeLine) * -1);
    }

    /// <summary>
    /// Needs at least nine points. The center is the midpoint of the arc's ends, points 0 and 8,
    /// and the focus lies halfway from there to point 4. Example for Down: ends (0,0) and (100,0)
    /// with point 4 at (50,40) give focus (50,20), yRadius 20 and xRadius about 53.85, so the
    /// bounds are (-3.85, 0, 107.7, 40).
    /// </summary>
    private static RectangleF CreateArcPathBoundsFromVmlString(string vmlString, Size targetSize, MotionPathDirection direction)
    {
        var isHorizontal = direction == MotionPathDirection.Up || direction == MotionPathDirection.Down;

        var points = VmlReader.TransformPoints(VmlReader.GetPointsFromVmlString(vmlString), targetSize);
        var centerPoint = new PointF((points[0].X + points[8].X) / 2, (points[0].Y + points[8].Y) / 2);
        var focusPoint = new PointF((centerPoint.X + points[4].X) / 2, (centerPoint.Y + points[4].Y) / 2);

        var xDirectionValue = isHorizontal
            ? points[8].X - points[0].X < 0 ? -1 : 1
            : points[4].X - centerPoint.X < 0 ? -1 : 1;

        var yDirectionValue = isHorizontal
            ? points[4].Y - centerPoint.Y < 0 ? -1 : 1
            : points[8].Y - points[0].Y < 0 ? -1 : 1;
        
        var yRadius = GetPythagoreanDistance(centerPoint, focusPoint);
        var xRadius = GetPythagoreanDistance(points[0], focusPoint);
        
        // Down and Up use xRadius across and yRadius down, while Right and Left swap them. Up
        // negates the height and Left negates the width.
        switch (direction)
        {
            case MotionPathDirection.Down:
                return new RectangleF(focusPoint.X - (xRadius * xDirectionValue),
                    focusPoint.Y - (yRadius * yDirectionValue),
                    xRadius * 2 * xDirectionValue, yRadius * 2 * yDirectionValue);
            
            case MotionPathDirection.Up:
                return new RectangleF(focusPoint.X - (xRadius * xDirectionValue), 
                    focusPoint.Y - ((-1 * yRadius) * yDirectionValue),
                    xRadius * 2 * xDirectionValue, yRadius * -2 * yDirectionValue);
            
            case MotionPathDirection.Right:
                return new RectangleF(focusPoint.X - (yRadius * xDirectionValue), 
                    focusPoint.Y - (xRadius * yDirectionValue),
                    yRadius * 2 * xDirectionValue, xRadius * 2 * yDirectionValue);
            
            case MotionPathDirection.Left:
                return new RectangleF(focusPoint.X - ((-1 * yRadius) * xDirectionValue),
                    focusPoint.Y - (1 * xRadius) * yDirectionValue,
                    yRadius * -2 * xDirectionValue, xRadius * 2 * yDirectionValue);
        }

        // DownRight, UpRight and any other unlisted direction yield an empty rectangle.
        return RectangleF.Empty;
    }

    /// <summary>
    /// Works like the turn rotation, except the base line is the chord from point 0 to point 8.
    /// </summary>
    private static float CreateArcPathRotationFromVmlString(string vmlString, Size targetSize, MotionPathDirection direction, RectangleF? calculatedBounds)
    {
        var isHorizontal = direction == MotionPathDirection.Up || direction == MotionPathDirection.Down;

        if (calculatedBounds == null)
        {
            return 0.0f;
        }

        var points = VmlReader.TransformPoints(VmlReader.GetPointsFromVmlString(vmlString), targetSize);
        var baseLine = new Line(points[0], points[8]);
        var relativeLine = isHorizontal
            ? new Line(calculatedBounds.Value.X, calculatedBounds.Value.Y, calculatedBounds.Value.Right, calculatedBounds.Value.Y)
            : new Line(calculatedBounds.Value.X, calculatedBounds.Value.Y, calculatedBounds.Value.X, calculatedBounds.Value.Bottom);

        var rotation = GetAngle(baseLine, relativeLine);
        if (isHorizontal && baseLine.Slope < 0)
        {
            rotation *= -1.0;
        }
        else if (!isHorizontal && baseLine.Slope > 0)
        {
            rotation *= -1.0;
        }

        if (calculatedBounds.Value.Height < 0)
        {
            rotation += 180;
        }
        
        return (float) rotation;
    }

    /// <summary>
    /// Needs at least four points. Width is the side from point 3 to point 2. Height is the
    /// distance between the midpoints of sides 0-1 and 2-3, and the rectangle is centered halfway
    /// between those midpoints. Example: midpoints (50,10) and (50,70), width 60 and both signs 1
    /// give center (50,40) and bounds (20,10,60,60).
    /// </summary>
    private static RectangleF CreateTrapezoidPathBoundsFromVmlString(string vmlString, Size targetSize)
    {
        var points = VmlReader.TransformPoints(VmlReader.GetPointsFromVmlString(vmlString), targetSize);
        var width = GetPythagoreanDistance(points[3], points[2]);

        var heightToStartMidpoint = GetMidpoint(points[0], points[1]);
        var heightToEndMidpoint = GetMidpoint(points[2], points[3]);
        var height = GetPythagoreanDistance(heightToStartMidpoint, heightToEndMidpoint);

        var xDirectionValue = points[0].X < points[1].X ? 1 : -1;
        var yDirectionValue = heightToStartMidpoint.Y < heightToEndMidpoint.Y ? 1 : -1;

        var centerPoint = GetMidpoint(heightToStartMidpoint, heightToEndMidpoint);
        return new RectangleF(centerPoint.X - (xDirectionValue * (width / 2)), centerPoint.Y - (yDirectionValue * (height / 2)), xDirectionValue * width, yDirectionValue *  height);
    }

    /// <summary>
    /// Takes the angle between side 0-1 and the bounds' TopLeft-to-TopRight line, negates it for a
    /// negative slope, and adds 180 when the bounds height is negative.
    /// </summary>
    private static float CreateTrapezoidPathRotationFromVmlString(string vmlString, Size targetSize, RectangleF? calculatedBounds = null)
    {
        if (calculatedBounds == null)
        {
            return 0.0f;
        }
        
        var points = VmlReader.TransformPoints(VmlReader.GetPointsFromVmlString(vmlString), targetSize);
        var baseLine = new Line(points[0], points[1]);
        var relativeLine = new Line(calculatedBounds.Value.TopLeft(), calculatedBounds.Value.TopRight());
        var rotation = GetAngle(baseLine, relativeLine);
        if (baseLine.Slope < 0)
        {
            rotation *= -1.0;            
        }

        if (calculatedBounds.Value.Height < 0)
        {
            rotation += 180;
        }

        return (float) rotation;
    }

    /// <summary>
    /// Needs at least three points: point 0 is the apex and points 1 and 2 form the base. Width is
    /// the base length and height is the distance from the apex to the base midpoint. The x sign is
    /// 1 when point 2 is at or left of point 1; the y sign is 1 when the apex is at or above the
    /// base midpoint.
    /// </summary>
    private static RectangleF CreateEqualTrianglePathBoundsFromVmlString(string vmlString, Size targetSize)
    {
        var points = VmlReader.TransformPoints(VmlReader.GetPointsFromVmlString(vmlString), targetSize);
        var width = GetPythagoreanDistance(points[2], points[1]);

        var heightToStartMidpoint = GetMidpoint(points[1], points[2]);
        var height = GetPythagoreanDistance(points[0], heightToStartMidpoint);

        var xDirectionValue = points[2].X <= points[1].X ? 1 : -1;
        var yDirectionValue = points[0].Y <= heightToStartMidpoint.Y ? 1 : -1;

        // When the apex sits level with the base midpoint, within 0.01, the y test gives no
        // direction. Example: apex (0,50) and midpoint (40,50) put the apex on the left, so both
        // signs become -1.
        if (Math.Abs(heightToStartMidpoint.Y - points[0].Y) < 0.01)
        {
            // Start y ends up being the same as the mid point, so essentially should always be centered so we make sure the cancel each other out in the calculations
            xDirectionValue = yDirectionValue = points[0].X < heightToStartMidpoint.X ? -1 : 1;
        }

        // The center is halfway between the apex and the base midpoint, not at the triangle's
        // centroid.
        var centerPoint = GetMidpoint(points[0], heightToStartMidpoint);
        return new RectangleF(centerPoint.X - (xDirectionValue * (width / 2)), centerPoint.Y - (yDirectionValue * (height / 2)), xDirectionValue * width, yDirectionValue *  height);
    }

    /// <summary>
    /// Measures the base from point 2 to point 1 against the bounds' BottomLeft-to-BottomRight
    /// line, with the same slope and negative-height corrections as the other presets.
    /// </summary>
    private static float CreateEqualTrianglePathRotationFromVmlString(string vmlString, Size targetSize, RectangleF? calculatedBounds = null)
    {
        if (calculatedBounds == null)
        {
            return 0.0f;
        }
        
        var points = VmlReader.TransformPoints(VmlReader.GetPointsFromVmlString(vmlString), targetSize);
        var baseLine = new Line(points[2], points[1]);
        var relativeLine = new Line(calculatedBounds.Value.BottomLeft(), calculatedBounds.Value.BottomRight());
        var rotation = GetAngle(baseLine, relativeLine);
        if (baseLine.Slope < 0)
        {
            rotation *= -1.0;            
        }

        if (calculatedBounds.Value.Height < 0)
        {
            rotation += 180;
        }

        return (float) rotation;
    }

    /// <summary>
    /// Needs at least three points. Side 0-1 gives the width and side 1-2 the height, and the
    /// rectangle is centered on the midpoint of diagonal 0-2. Example: (0,0), (40,0), (40,30) give
    /// center (20,15) and bounds (0,0,40,30).
    /// </summary>
    private static RectangleF CreateSquarePathBoundsFromVmlString(string vmlString, Size targetSize)
    {
        var points = VmlReader.TransformPoints(VmlReader.GetPointsFromVmlString(vmlString), targetSize);
        var width = GetPythagoreanDistance(points[0], points[1]);
        var height = GetPythagoreanDistance(points[1], points[2]);

        var xDirectionValue = points[0].X < points[1].X ? 1 : -1;
        var yDirectionValue = points[1].Y < points[2].Y ? 1 : -1;

        var centerPoint = GetMidpoint(points[0], points[2]);
        return new RectangleF(centerPoint.X - (xDirectionValue * (width / 2)), centerPoint.Y - (yDirectionValue * (height / 2)), xDirectionValue * width, yDirectionValue * height);
    }

    /// <summary>
    /// Takes the angle between side 0-1 and the bounds' top line, signs it by the side's slope, and
    /// adds 180 when the bounds height is negative.
    /// </summary>
    private static float CreateSquarePathRotationFromVmlString(string vmlString, Size targetSize, RectangleF? calculatedBounds = null)
    {
        if (calculatedBounds == null)
        {
            return 0.0f;
        }
        
        var points = VmlReader.TransformPoints(VmlReader.GetPointsFromVmlString(vmlString), targetSize);
        var baseLine = new Line(points[0], points[1]);
        var relativeLine = new Line(calculatedBounds.Value.TopLeft(), calculatedBounds.Value.TopRight());
        var rotation = GetAngle(baseLine, relativeLine);
        if (baseLine.Slope < 0)
        {
            rotation *= -1.0;            
        }

        if (calculatedBounds.Value.Height < 0)
        {
            rotation += 180;
        }

        return (float) rotation;
    }

    private static PointF GetMidpoint(PointF begin, PointF end)
    {
        return new PointF((begin.X + end.X) / 2, (begin.Y + end.Y) / 2);
    }

    /// <summary>
    /// Immutable two-point segment used for the angle and slope tests.
    /// </summary>
    private class Line
    {
        private readonly PointF point1;
        private readonly PointF point2;

        public PointF Point1 => point1;
        public PointF Point2 => point2;

        public Line(PointF newPoint1, PointF newPoint2)
        {
            point1 = newPoint1;
            point2 = newPoint2;
        }

        public Line(float x1, float y1, float x2, float y2)
        {
            point1 = new PointF(x1, y1);
            point2 = new PointF(x2, y2);
        }

        public float Length => GetPythagoreanDistance(Point1, Point2);

        /// <summary>
        /// A vertical line reports slope 0 instead of dividing by zero. Example: (0,0) to (2,4) has
        /// slope 2.
        /// </summary>
        public float Slope => Point2.X - Point1.X == 0 ? 0 : (Point2.Y - Point1.Y) / (Point2.X - Point1.X);
    }
}
