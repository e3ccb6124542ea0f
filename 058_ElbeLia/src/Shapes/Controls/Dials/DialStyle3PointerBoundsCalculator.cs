/*
 * Narrows the shape by a fixed 4 units, 2 on each side, and keeps the full height, e.g. (0, 0, 32,
 * 176) gives (2, 0, 28, 176). A width of 4 or less gives a non-positive width, which the pointer
 * builder treats as empty.
 */
using System.Drawing;
using Zaldaren.Drawing.Imaging;

namespace ElbeLia.Shapes.Controls.Dials
{
    internal sealed class DialStyle3PointerBoundsCalculator : IDialPointerBoundsCalculator
    {
        private const int Padding = 4;
        
        public RectangleF CalculatePointerBounds(RectangleF shapeBounds)
        {
            shapeBounds = shapeBounds.NormalizeRectangle();

            if (shapeBounds.Width <= 0 || shapeBounds.Height <= 0)
                return RectangleF.Empty;

            var width = shapeBounds.Width - Padding;
            var height = shapeBounds.Height;
            
            return new RectangleF(shapeBounds.Left + Padding / 2f, shapeBounds.Top, width, height);
        }
    }
}
