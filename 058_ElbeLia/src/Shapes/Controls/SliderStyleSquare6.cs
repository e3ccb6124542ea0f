/*
 * A square variant of SliderStyle6 whose thumb is a rectangle with a downward point, or the plain
 * bounds rectangle for a non-tiled picture fill. The inner shadow is a single top-edge line, and
 * the track uses the base square track helper.
 */
namespace ElbeLia.Shapes.Controls
{
    using Zaldaren.Design;
    using Zaldaren.Drawing.Imaging;
    using Zaldaren.Enums;

    using System.Drawing;
    using System.Drawing.Drawing2D;

    internal class SliderStyleSquare6 : SliderStyle6
    {
        public override GraphicsPath CreateThumbPath(RectangleF bounds, IAppearance thumbAppearance)
        {
            GraphicsPath path = new GraphicsPath();
            RectangleF normalized = ImagingHelper.NormalizeRectangle(bounds);
            if (normalized.Width > 0 && normalized.Height > 0)
            {
                // A normalized width or height of zero or less returns an empty path before either
                // branch runs.
                if (thumbAppearance.FillType == FillType.Picture && !thumbAppearance.PictureFill.Tile)
                {
                    // don't draw out thumb shape if the
                    // fill type is set to picture, non tiled fill
                    path.AddRectangle(bounds);
                }
                else
                {
                    // For a 10x20 thumb at the origin, the outline is (0,0), (10,0), (10,15), the
                    // tip (5,20) and (0,15), and CloseAllFigures adds the edge back to (0,0). The
                    // point takes up the lowest quarter of the height.
                    path.AddLines(new PointF[]
                    {
                        new PointF(normalized.Left, normalized.Top),
                        new PointF(normalized.Right, normalized.Top),
                        new PointF(normalized.Right, normalized.Bottom - normalized.Height * .25f),
                        new PointF(normalized.Left + normalized.Width / 2F, normalized.Bottom),
                        new PointF(normalized.Left, normalized.Bottom - normalized.Height * .25f)
                    });
                    path.CloseAllFigures();
                }
                
            }

            return path;
        }

        protected override GraphicsPath CreateThumbInnerShadowPath(RectangleF bounds)
        {
            GraphicsPath path = new GraphicsPath();
            RectangleF normalized = ImagingHelper.NormalizeRectangle(bounds);
            // Unlike the SliderStyleSquare1 inner shadow, this line spans the full width with no
            // inset.
            if (normalized.Width > 0 && normalized.Height > 0)
            {
                // top line
                path.AddLine(normalized.Left, normalized.Top, normalized.Right, normalized.Top);
            }

            return path;
        }

        protected override GraphicsPath CreateTrackPath(RectangleF bounds)
        {
            return this.CreateSquareTrackPath(bounds);
        }
    }
}
