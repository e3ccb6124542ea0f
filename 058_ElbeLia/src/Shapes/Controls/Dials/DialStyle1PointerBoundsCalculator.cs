/*
 * Sizes the first style's pointer from the shape width alone. Both x and y are offset by half the
 * height, so the pointer's arc circle is centred on the shape centre.
 */
using System.Drawing;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;

namespace ElbeLia.Shapes.Controls.Dials
{
    internal sealed class DialStyle1PointerBoundsCalculator : IDialPointerBoundsCalculator
    {
        private const float PointerWidthScale = 0.48f;
        private const float PointerHeightScale = 0.56f;
        
        public RectangleF CalculatePointerBounds(RectangleF shapeBounds)
        {
            shapeBounds = shapeBounds.NormalizeRectangle();

            if (shapeBounds.Width <= 0 || shapeBounds.Height <= 0)
                return RectangleF.Empty;
            
            // For a shape 200 wide: width is 96, height is 53.76 and the offset is 26.88. The
            // pointer therefore extends 69.12 to the right of the centre.
            var width = shapeBounds.Width * PointerWidthScale;
            var height = width * PointerHeightScale;
            
            var offset = new PointF(height / 2, height / 2);

            //Work out where the pointer should be.
            var center = shapeBounds.Center();

            //Calculate the coordinates for the bounds for the pointer.
            return new RectangleF(
                center.X - offset.X,
                center.Y - offset.Y,
                width,
                height);
        }
    }
}
