using System;
using System.Drawing;
using System.Linq;
using Xunit;
using Zaldaren.Drawing.Imaging.Shapes;

namespace Zaldaren.Tests.DrawingImaging
{
    public class BezierHelperTests
    {
        private static PointF OnCurve(PointF p0, PointF p1, PointF p2, PointF p3, double t)
        {
            double u = 1 - t;
            double a = u * u * u, b = 3 * u * u * t, c = 3 * u * t * t, d = t * t * t;
            return new PointF((float)(a * p0.X + b * p1.X + c * p2.X + d * p3.X), (float)(a * p0.Y + b * p1.Y + c * p2.Y + d * p3.Y));
        }

        [Fact]
        public void CurveIsSplitIntoPointsOnTheCurveInOrderEndingAtTheEndPoint()
        {
            PointF p0 = new PointF(0, 0), p1 = new PointF(0, 100), p2 = new PointF(100, 100), p3 = new PointF(100, 0);

            var points = new BezierHelper().LineSegmentsFromBicubicBezier(p0, p1, p2, p3);

            var samples = Enumerable.Range(0, 2001).Select(i => OnCurve(p0, p1, p2, p3, i / 2000.0)).ToArray();
            Assert.True(points.Length > 8);
            Assert.NotEqual(p0, points[0]);
            Assert.Equal(p3, points[points.Length - 1]);
            foreach (var p in points)
            {
                var nearest = samples.Min(s => Math.Sqrt((s.X - p.X) * (s.X - p.X) + (s.Y - p.Y) * (s.Y - p.Y)));
                Assert.True(nearest < 0.5, $"{p} is {nearest} away from the curve");
            }
            // Symmetric curve: the points run left to right.
            Assert.True(points.Zip(points.Skip(1), (a, b) => b.X >= a.X).All(x => x));
        }

        [Fact]
        public void StraightCurveGivesTheMidpointsOfItsTwoHalves()
        {
            var points = new BezierHelper().LineSegmentsFromBicubicBezier(
                new PointF(0, 0), new PointF(10, 0), new PointF(20, 0), new PointF(30, 0), trimLeadingPoint: false);

            // The top level always splits once; each straight half is then flat and stands for
            // itself by its own midpoint.
            Assert.Equal(new[] { new PointF(0, 0), new PointF(7.5f, 0), new PointF(22.5f, 0), new PointF(30, 0) }, points);
        }
    }
}
