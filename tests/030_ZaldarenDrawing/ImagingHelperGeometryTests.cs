using System.Drawing;
using Xunit;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Tests.Drawing
{
    public class ImagingHelperGeometryTests
    {
        // A triangle's side from the apex (50, 0) to (0, 100) crosses the mid-height line at x 25;
        // parallel lines have no crossing. A callout's tip picks the side and half of its box that
        // it lies towards (the octants NNW to WNW, clockwise).
        [Fact]
        public void LinesCrossAndCalloutTipsFallInTheirOctants()
        {
            var crossing = PointF.Empty;
            Assert.True(ImagingHelper.LineIntersect(new[] { new PointF(50, 0), new PointF(0, 100), new PointF(0, 50), new PointF(100, 50) }, ref crossing));
            Assert.Equal(new PointF(25, 50), crossing);
            Assert.False(ImagingHelper.LineIntersect(new[] { new PointF(0, 0), new PointF(10, 0), new PointF(0, 5), new PointF(10, 5) }, ref crossing));

            var box = new RectangleF(0, 0, 200, 100);
            Assert.Equal(Quadrant.NNW, box.GetQuadrant(new PointF(60, -40)));
            Assert.Equal(Quadrant.ESE, box.GetQuadrant(new PointF(260, 70)));
            Assert.Equal(Quadrant.SSW, box.GetQuadrant(new PointF(90, 160)));
        }
    }
}
