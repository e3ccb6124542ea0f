/*
 * Places the second style's pointer as a small square-bounded dot above the shape centre. Both its
 * size and its distance from the centre scale with the shape width only, so the height has no
 * effect.
 */
using System.Drawing;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;

namespace ElbeLia.Shapes.Controls.Dials
{
    internal sealed class DialStyle2PointerBoundsCalculator : IDialPointerBoundsCalculator
    {
        private const float PointerWidthScale = 0.13f;
        private const float PointerCenterScale = 0.29f;
        
        public RectangleF CalculatePointerBounds(RectangleF shapeBounds)
        {
            shapeBounds = shapeBounds.NormalizeRectangle();

            if (shapeBounds.Width <= 0 || shapeBounds.Height <= 0)
                return RectangleF.Empty;

            //Make the bounds square.
            var width = shapeBounds.Width * PointerWidthScale;
            // Distance from the shape centre to the dot's centre. For a shape 200 wide, the dot is
            // 26 square and its centre sits 58 above the shape centre, so the rectangle starts 13
            // left of and 71 above the centre.
            var length = shapeBounds.Width * PointerCenterScale;

            var facePointerBounds =
                new RectangleF(0, 0, width, width);

            //Work out where the pointer should be.
            var center = shapeBounds.Center();

            //Calculate the coordinates for the bounds for the pointer.
            return new RectangleF(
                center.X - facePointerBounds.Width / 2,
                center.Y - length - facePointerBounds.Height / 2,
                facePointerBounds.Width,
                facePointerBounds.Height);
        }
    }
}
