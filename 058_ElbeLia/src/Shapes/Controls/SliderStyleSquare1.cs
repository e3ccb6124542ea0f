/*
 * A square variant of SliderStyle1: thumb, dot and track are rectangles, and the shadows are open
 * lines. The vector export draws the dot as a gradient-filled rectangle. It then strokes a white
 * one-unit line along the left and bottom edges, and a black one, shifted down one unit, along the
 * top and right edges. Both strokes use the same alpha values as the two shadow brushes.
 */
namespace ElbeLia.Shapes.Controls
{
    using Zaldaren.Bridgewater.Player.Objects.Data;
    using Zaldaren.Design;
    using Zaldaren.Drawing.Imaging;
    using Zaldaren.Drawing.Theme;
    using Zaldaren.Enums;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    internal class SliderStyleSquare1 : SliderStyle1
    {
        public override GraphicsPath CreateThumbPath(RectangleF bounds, IAppearance thumbAppearance)
        {
            GraphicsPath path = new GraphicsPath();
            RectangleF normalized = ImagingHelper.NormalizeRectangle(bounds);
            if (normalized.Width > 0 && normalized.Height > 0)
            {
                // Only the size test uses the normalized rectangle; the path itself is built from
                // the bounds as passed.
                path.AddRectangle(bounds);
            }
            
            return path;
        }
        
        protected override GraphicsPath CreateTrackPath(RectangleF bounds)
        {
            return CreateSquareTrackPath(bounds);
        }

        protected override GraphicsPath CreateThumbDotPath(RectangleF bounds)
        {
            GraphicsPath path = new GraphicsPath();
            RectangleF normalized = ImagingHelper.NormalizeRectangle(bounds);
            if (normalized.Width > 0 && normalized.Height > 0)
            {
               path.AddRectangle(bounds);
            }

            return path;
        }

        protected override GraphicsPath CreateThumbInnerShadowPath(RectangleF bounds)
        {
            GraphicsPath path = new GraphicsPath();
            RectangleF normalized = ImagingHelper.NormalizeRectangle(bounds);
            // The top line is inset one unit at each end, so bounds from x=0 to x=10 give a line
            // from 1 to 9.
            if (normalized.Width > 0 && normalized.Height > 0)
            {
                // top line
                path.AddLine(normalized.Left + 1, normalized.Top, normalized.Right - 1, normalized.Top);
            }

            return path;
        }

        protected override GraphicsPath CreateThumbDotInnerShadowPath(RectangleF bounds)
        {
            GraphicsPath path = new GraphicsPath();
            RectangleF normalized = ImagingHelper.NormalizeRectangle(bounds);
            // This path starts one unit right of the top-left corner and stops one unit above the
            // bottom-right one. The drop shadow path also stops short of both corners, so the two
            // L shapes never meet.
            if (normalized.Width > 0 && normalized.Height > 0)
            {
                // three lines (-1 from left)
                path.AddLines(new PointF[]
                {
                    new PointF(normalized.Left + 1, normalized.Top),
                    new PointF(normalized.Right, normalized.Top),
                    new PointF(normalized.Right, normalized.Bottom - 1)
                });
            }

            return path;
        }

        protected override GraphicsPath CreateThumbDotDropShadowPath(RectangleF bounds)
        {
            GraphicsPath path = new GraphicsPath();
            RectangleF normalized = ImagingHelper.NormalizeRectangle(bounds);
            if (normalized.Width > 0 && normalized.Height > 0)
            {
                // three lines (-1 from top)
                path.AddLines(new PointF[]
                {
                    new PointF(normalized.Left, normalized.Top + 1),
                    new PointF(normalized.Left, normalized.Bottom),
                    new PointF(normalized.Right - 1, normalized.Bottom)
                });
            }

            return path;
        }

        protected override Brush CreateInnerShadowBrush(RectangleF bounds)
        {
            // The bounds are not used; the brush is constant black at alpha 76, the same colour
            // AddThumbDotVectorData uses for its inner shadow stroke.
            return new SolidBrush(Color.FromArgb(76, Color.Black));
        }

        protected override Brush CreateDropShadowBrush(RectangleF bounds)
        {
            // Constant white at alpha 114, matching the drop shadow stroke in
            // AddThumbDotVectorData.
            return new SolidBrush(Color.FromArgb(114, Color.White));
        }
        
        protected override void AddThumbDotVectorData(bwVectorData vectorData, Rectangle dotBounds, IAppearance thumbAppearance, DrawingTheme drawingTheme)
        {
            // Only an exactly zero width or height skips all output.
            if (dotBounds.Width != 0 && dotBounds.Height != 0)
            {
                vectorData.EndPath();
                vectorData.ClearLineStyle();

                // thumb dot background

                using (GraphicsPath backgroundPath = this.CreateThumbDotPath(dotBounds))
                {
                    RectangleF gradientBounds = dotBounds;
                    // Inflate takes the horizontal amount first, from half the width; with
                    // integer halving, an 8x4 dot grows by 6 horizontally and 3 vertically.
                    gradientBounds.Inflate((dotBounds.Width / 2) * 1.5f, (dotBounds.Height / 2) * 1.5f);

                    // The dot colour fills over the inflated gradient bounds, so the gradient
                    // spans well past the dot. The path and the fill are then both ended before
                    // the shadow strokes begin.
                    GradientOverlay.SetLinearOverlayFill(vectorData, gradientBounds, this.GetDotColor(thumbAppearance, drawingTheme), 0.25f, true, BlendMode.Normal, GradientStyle.Linear, false);
                    vectorData.DrawPath(backgroundPath.GetBounds(), backgroundPath.PathData.Points, backgroundPath.PathData.Types);
                    vectorData.EndPath();
                    vectorData.EndFill();
                }

                // thumb dot drop shadow

                RectangleF smallShadow = dotBounds;
                using (GraphicsPath shadowPath = this.CreateThumbDotDropShadowPath(smallShadow))
                {
                    vectorData.SetLineStyle(1, Color.FromArgb(114, Color.White), eLineCapType.round, eLineJoinType.bevel, eLineScaleMode.normal);
                    vectorData.DrawPath(shadowPath.GetBounds(), shadowPath.PathData.Points, shadowPath.PathData.Types);
                }

                // Ending the drop shadow path here keeps the white and black strokes as separate
                // paths.
                vectorData.EndPath();
                smallShadow = dotBounds;
                // The one-unit shift moves the inner shadow's top line inside the dot. For a dot
                // spanning y=10 to y=20, the line lies at y=11, and its right edge ends at y=20.
                smallShadow.Offset(0, 1);
                using (GraphicsPath shadowPath = this.CreateThumbDotInnerShadowPath(smallShadow))
                {
                    vectorData.SetLineStyle(1, Color.FromArgb(76, Color.Black), eLineCapType.round, eLineJoinType.bevel, eLineScaleMode.normal);
                    vectorData.DrawPath(shadowPath.GetBounds(), shadowPath.PathData.Points, shadowPath.PathData.Types);
                }
            }
        }
    }
}
