/*
 * A square variant of SliderStyle7 whose thumb is a rectangle with an upward point, or the plain
 * bounds rectangle for a non-tiled picture fill. The track uses the base square track helper, and
 * the inner shadow path is inherited.
 */
namespace ElbeLia.Shapes.Controls
{
    using Zaldaren.Design;
    using Zaldaren.Drawing.Imaging;
    using Zaldaren.Enums;

    using System.Drawing;
    using System.Drawing.Drawing2D;

    internal class SliderStyleSquare7 : SliderStyle7
    {
        public override GraphicsPath CreateThumbPath(RectangleF bounds, IAppearance thumbAppearance)
        {
            GraphicsPath path = new GraphicsPath();
            RectangleF normalized = ImagingHelper.NormalizeRectangle(bounds);
            if (normalized.Width > 0 && normalized.Height > 0)
            {
                if (thumbAppearance.FillType == FillType.Picture && !thumbAppearance.PictureFill.Tile)
                {
                    // don't draw out thumb shape if the
                    // fill type is set to picture, non tiled fill
                    path.AddRectangle(bounds);
                }
                else
                {
                    // For a 10x20 thumb at the origin, the outline runs through (0,5), the tip
                    // (5,0), (10,5), (10,20) and (0,20), then closes back to (0,5). A normalized
                    // size of zero or less in either dimension gives an empty path.
                    path.AddLines(new PointF[]
                    {
                        new PointF(normalized.Left, normalized.Top + normalized.Height * .25f), 
                        new PointF(normalized.Left + normalized.Width / 2F, normalized.Top), 
                        new PointF(normalized.Right, normalized.Top + normalized.Height * .25f),
                        new PointF(normalized.Right, normalized.Bottom),
                        new PointF(normalized.Left, normalized.Bottom),
                    });
                    path.CloseAllFigures();
                }
                
            }

            return path;
        }

        protected override GraphicsPath CreateTrackPath(RectangleF bounds)
        {
            return this.CreateSquareTrackPath(bounds);
        }
    }
}
