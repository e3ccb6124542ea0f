/*
 * Turns a GraphicsPath or a list of points into a path string of M, L, C and E commands. Every
 * command is appended to one StringBuilder, whose text ToString returns. Coordinates are formatted
 * with the invariant culture, so the decimal separator is '.' in every locale.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Text;
using System.Xml.Linq;
using System.Collections.Generic;

namespace Zaldaren.Design.Animations;

internal sealed class VmlBuilder
{
    /// <summary>
    /// A stationary motion path.
    /// </summary>
    internal const string StationaryMotionPath = "M 0 0 L 0 0 E";

    private void AppendFormat(string format, params object[] args)
        => stringBuilder.AppendFormat(CultureInfo.InvariantCulture, format, args);

    private void MoveTo(PointF point) => AppendFormat("M {0} {1} ", point.X, point.Y);

    private void LineTo(PointF point) => AppendFormat("L {0} {1} ", point.X, point.Y);

    private void CurveTo(PointF point1, PointF point2, PointF point3)
        => AppendFormat("C {0} {1} {2} {3} {4} {5} ", point1.X, point1.Y, point2.X, point2.Y, point3.X, point3.Y);

    private void End() => stringBuilder.Append('E');

    /// <summary>
    /// MoveTo is chosen only while the builder is still empty, so for the points (0,0), (10,0),
    /// (10,5) the result after End is "M 0 0 L 10 0 L 10 5 E".
    /// </summary>
    private void AddPolygon(IEnumerable<PointF> points)
    {
        foreach (var point in points)
        {
            if (stringBuilder.Length == 0)
                MoveTo(point);
            else
                LineTo(point);
        }
    }

    private void AddGraphicsPath(GraphicsPath path)
    {
        var points = path.PathPoints;
        // The loop header does not advance i; each branch advances it instead.
        for (var i = 0; i < points.Length;)
        {
            var type = path.PathTypes[i];
            if (type == (byte)PathPointType.Start)
                MoveTo(points[i++]);
            else if ((type & (byte)PathPointType.Bezier) == (byte)PathPointType.Bezier)
            {
                // Points are consumed three at a time, one C command per group, and masking with
                // 0x7 leaves flag bits such as CloseSubpath out of the type check.
                while (i + 2 < points.Length && (type & 0x7) == (byte)PathPointType.Bezier)
                {
                    CurveTo(points[i++], points[i++], points[i++]);
                    if (i < points.Length)
                        type = path.PathTypes[i];
                }
            }
            else if ((type & (byte)PathPointType.Line) == (byte)PathPointType.Line)
            {
                while (i < points.Length && (type & 0x7) == (byte)PathPointType.Line)
                {
                    // Repeated points are dropped, and a point flagged CloseSubpath adds a line
                    // back to points[0].
                    if (points[i] != points[i - 1])
                        LineTo(points[i]);
                    if ((path.PathTypes[i] & (byte)PathPointType.CloseSubpath) == (byte)PathPointType.CloseSubpath)
                        LineTo(points[0]);
                    i++;
                    if (i < points.Length)
                        type = path.PathTypes[i];
                }
            }
            else
                i++;
        }
    }

    private readonly StringBuilder stringBuilder = new();

    /// <summary>
    /// Unlike the point-list constructor, this one appends no closing E.
    /// </summary>
    public VmlBuilder(GraphicsPath path) => AddGraphicsPath(path);

    public VmlBuilder(IEnumerable<PointF> points)
    {
        AddPolygon(points);
        End();
    }

    public override string ToString() => stringBuilder.ToString();
}
