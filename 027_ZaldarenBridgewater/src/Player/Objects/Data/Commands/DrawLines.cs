/*
 * Holds an ordered list of points for a polyline, filled through AddPoint, and exposes it in two
 * forms: a WPF path (start point, one PolyLineSegment through the remaining points, end point) and
 * a compact string from ToString. Path points are rounded to six decimals before use. Points stays
 * null until the first AddPoint or XML read, so the path methods and ToString need at least one
 * point.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Serialization.Json;
using Point = System.Windows.Point;

namespace Zaldaren.Bridgewater.Player.Objects.Data.Commands
{
    public class DrawLines : VectorCommand, IJsonPathProvider
    {
        private const string CommandId = "e";

        /// <summary>
        /// Subclasses override this so ToString writes their own id with the same point layout.
        /// </summary>
        protected virtual string CommandIdValue => CommandId;

        [XmlArray("pts")]
        [XmlArrayItem(typeof(VectorPoint), ElementName = "pt")]
        public List<VectorPoint> Points { get; set; }

        public void AddPoint(PointF pt)
        {
            if (Points == null) Points = new List<VectorPoint>();

            Points.Add(new VectorPoint() { X = pt.X, Y = pt.Y });
        }

        public Point GetStartPoint()
        {
            return RoundPointForJson(Points.First());
        }

        public PathSegmentCollection GetPathSegmentCollection()
        {
            // Skip(1) leaves out the first point, because the path figure already starts there;
            // the segment is stroked.
            return new PathSegmentCollection { new PolyLineSegment(Points.Skip(1).Select(RoundPointForJson), true) };
        }

        public Point GetEndPoint()
        {
            return RoundPointForJson(Points.Last());
        }

        public override string ToString()
        {
            // The header is the id followed by the point count at width 2; after that, each point
            // adds X and then Y, each at width 2.
            var key = CommandIdValue + UBase10toN(Points.Count, 2);

            var sb = new StringBuilder(key, key.Length + (Points.Count * 8));

            foreach (var p in Points)
            {
                sb.Append(FBase10toN(p.X, 2)).Append(FBase10toN(p.Y, 2));
            }

            return sb.ToString();
        }

        protected static Point RoundPointForJson(VectorPoint point)
        {
            var p = point.ToPoint();
            // Example: 1.23456789 becomes 1.234568.
            return new Point(System.Math.Round(p.X, 6), System.Math.Round(p.Y, 6));
        }
    }
}
