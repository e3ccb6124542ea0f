/*
 * A square variant of SliderStyle3: the thumb and its inner shadow are both the normalized bounds
 * rectangle, and the track comes from the base square track helper. The thumb appearance is not
 * read, so picture fills get the same rectangle.
 */
namespace ElbeLia.Shapes.Controls
{
    using Zaldaren.Design;
    using Zaldaren.Drawing.Imaging;

    using System.Drawing;
    using System.Drawing.Drawing2D;

    internal class SliderStyleSquare3 : SliderStyle3
    {
        public override GraphicsPath CreateThumbPath(RectangleF bounds, IAppearance thumbAppearance)
        {
            GraphicsPath path = new GraphicsPath();
            RectangleF normalized = ImagingHelper.NormalizeRectangle(bounds);
            // A normalized width or height of zero or less leaves the path empty.
            if (normalized.Width > 0 && normalized.Height > 0)
            {
                path.AddRectangle(normalized);
            }

            return path;
        }

        protected override GraphicsPath CreateThumbInnerShadowPath(RectangleF bounds)
        {
            GraphicsPath path = new GraphicsPath();
            RectangleF normalized = ImagingHelper.NormalizeRectangle(bounds);
            if (normalized.Width > 0 && normalized.Height > 0)
            {
                path.AddRectangle(normalized);
            }

            return path;
        }

        protected override GraphicsPath CreateTrackPath(RectangleF bounds)
        {
            return this.CreateSquareTrackPath(bounds);
        }
    }
}
