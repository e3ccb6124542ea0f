/*
 * Converts shapes between GDI+ GraphicsPath and WPF geometry in both directions, and merges
 * several GDI+ paths using WPF's Boolean geometry operations. MergePaths turns each input path
 * into a PathGeometry and folds the results together with Geometry.Combine. It then flattens the
 * combined geometry and rebuilds a GraphicsPath from its line and Bezier segments. Coordinates
 * pass through the two point converters, and going from WPF to GDI+ narrows double to float.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Media;

namespace Zaldaren.Drawing
{
    public static class GraphicsPathGeometryHelper
    {
        public static PathGeometry ConvertToGeometry(GraphicsPath graphicsPath)
        {
            var figures = new List<PathFigure>();
            var pointCount = graphicsPath.PointCount;
            // A path with no points yields a geometry with no figures.
            if (pointCount == 0)
            {
                return new PathGeometry(figures);
            }

            var pathPoints = graphicsPath.PathPoints;
            var pathTypes  = graphicsPath.PathTypes;
            var index      = 0;
            while (index < pointCount)
            {
                var point    = ConvertToPoint(pathPoints[index]);
                // Parse splits the type byte into the point kind and its flag bits, such as
                // CloseSubpath.
                var pathType = Parse(pathTypes[index], out var pointTypePointTypeFlags);
                index++;
                switch (pathType)
                {
                    // Line and Bezier points are appended to figures.Last(), so the path must
                    // begin each figure with a Start point.
                    case PathPointType.Start:
                        figures.Add(new PathFigure
                        {
                            Segments   = new PathSegmentCollection(),
                            StartPoint = point
                        });
                        break;
                    case PathPointType.Line:
                        figures.Last().Segments.Add(new LineSegment(point, true));
                        break;
                    case PathPointType.Bezier:
                        // GDI+ stores a cubic Bezier as three consecutive Bezier-typed points. For
                        // example, with P0 as Start and P1..P3 as Bezier, index 1 reads P1, then
                        // P2 and P3 are consumed, and index ends at 4.
                        figures.Last().Segments.Add(new BezierSegment(point, ConvertToPoint(pathPoints[index++]), ConvertToPoint(pathPoints[index++]), true));
                        // The close flag sits on the last point of the curve, so the flags are
                        // re-read from pathTypes[index - 1].
                        Parse(pathTypes[index - 1], out pointTypePointTypeFlags);
                        break;
                }

                if ((pointTypePointTypeFlags & PathPointType.CloseSubpath) == PathPointType.CloseSubpath)
                {
                    figures.Last().IsClosed = true;
                }
            }

            return new PathGeometry(figures);
        }

        public static GraphicsPath ConvertToGraphicsPath(Geometry geometry)
        {
            // Flattening approximates curves with straight lines before the conversion.
            return ConvertToGraphicsPath(geometry.GetFlattenedPathGeometry());
        }

        public static GraphicsPath ConvertToGraphicsPath(PathGeometry pathGeometry)
        {
            var path = new GraphicsPath();
            // The finally block disposes the path if an exception escapes, so the caller only
            // receives and owns a fully built path.
            var flag = false;
            try
            {
                foreach (var figure in pathGeometry.Figures)
                {
                    var point1 = figure.StartPoint;
                    path.StartFigure();
                    // WPF segments store only their end points, while GDI+ AddLine and AddBezier
                    // need an explicit start, so the current pen position is tracked here.
                    var start = point1;
                    foreach (var segment in figure.Segments)
                    {
                        // Segment types not matched below add nothing to the path.
                        switch (segment)
                        {
                            case LineSegment lineSegment:
                                var point2_1 = lineSegment.Point;
                                path.AddLine(ConvertToPointF(start), ConvertToPointF(point2_1));
                                start = point2_1;
                                continue;
                            case BezierSegment bezierSegment:
                                var point1_1 = bezierSegment.Point1;
                                var point2_2 = bezierSegment.Point2;
                                var point3 = bezierSegment.Point3;
                                path.AddBezier(ConvertToPointF(start), ConvertToPointF(point1_1), ConvertToPointF(point2_2), ConvertToPointF(point3));
                                start = point3;
                                continue;
                            case PolyLineSegment polyLineSegment:
                                foreach (var point2_3 in polyLineSegment.Points)
                                {
                                    path.AddLine(ConvertToPointF(start), ConvertToPointF(point2_3));
                                    start = point2_3;
                                }

                                continue;
                            case PolyBezierSegment polyBezierSegment:
                                // Points are consumed in triples of two control points and an end
                                // point, so six points yield two curves.
                                for (var index = 0; index < polyBezierSegment.Points.Count; index += 3)
                                {
                                    var point1_2 = polyBezierSegment.Points[index];
                                    var point2_4 = polyBezierSegment.Points[index + 1];
                                    var point2_5 = polyBezierSegment.Points[index + 2];
                                    path.AddBezier(ConvertToPointF(start), ConvertToPointF(point1_2), ConvertToPointF(point2_4), ConvertToPointF(point2_5));
                                    start = point2_5;
                                }

                                continue;
                        }
                    }

                    if (figure.IsClosed)
                    {
                        // CloseFigure joins the last point back to the figure's start.
                        path.CloseFigure();
                    }
                }

                flag = true;

                return path;
            }
            finally
            {
                if (!flag)
                {
                    path.Dispose();
                }
            }
        }

        /// <summary>
        /// Merge multiple paths using the specified combine method.
        /// </summary>
        /// <param name="paths">Paths to combine.</param>
        /// <param name="combineMode">How to combine the paths.</param>
        /// <returns>Combined paths.</returns>
        public static GraphicsPath MergePaths(IEnumerable<GraphicsPath> paths, GeometryCombineMode combineMode)
        {
            // With no input paths this stays null and an empty path is returned.
            Geometry geometry = null;
            foreach (var graphicsPath in paths)
            {
                var geometryToCombine = ConvertToGeometry(graphicsPath);
                // The first path seeds the result and each later path is combined into it in turn.
                // With Exclude, for example, the result is the first path minus every later one.
                geometry = geometry == null ? geometryToCombine : Geometry.Combine(geometry, geometryToCombine, combineMode, null);
            }

            // With no input paths, an empty GraphicsPath is returned.
            return geometry == null ? new GraphicsPath() : ConvertToGraphicsPath(geometry);
        }

        private static PathPointType Parse(byte pathType, out PathPointType flags)
        {
            // The low three bits hold the point kind (0 Start, 1 Line, 3 Bezier), and the upper
            // five bits hold flags. For example, 0x83 parses as Bezier with CloseSubpath (0x80).
            var        pathPointType = pathType & 7;
            flags = (PathPointType)(pathType & 248);
            return (PathPointType)pathPointType;
        }

        private static PointF ConvertToPointF(System.Windows.Point point)
        {
            // Casting to float can lose precision for large or finely placed coordinates.
            return new PointF((float)point.X, (float)point.Y);
        }

        private static System.Windows.Point ConvertToPoint(PointF pointF)
        {
            return new System.Windows.Point(pointF.X, pointF.Y);
        }
    }
}
