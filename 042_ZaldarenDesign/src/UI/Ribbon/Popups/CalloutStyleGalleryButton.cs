/*
 * Draws a gallery preview of a quick style as a callout: a 38x26 rounded rectangle with a pointed
 * tail at its lower right, centred on a white cell. When the style's shadow is visible, the shape
 * is first filled opaque into an off-screen bitmap and blurred. The blurred copy is then drawn
 * offset, scaled and faded under where the shape will go. After that the style paints the same
 * path, and "Abc" is centred in the rectangle in the theme's major font.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Imaging.Filters;
using Zaldaren.Drawing.Text;
using Zaldaren.Drawing.Theme;

namespace Zaldaren.Design.UI.Ribbon.Popups;

public sealed class CalloutStyleGalleryButton : QuickStyleGalleryButton
{
    protected override void OnDrawQuickStyle (Graphics g, Rectangle bounds)
    {
        g.FillRectangle (Brushes.White, bounds);
        
        g.SmoothingMode = SmoothingMode.AntiAlias;

        // Centres the fixed 38x26 box in the cell; for bounds at (0,0) sized 60x50 this gives left
        // 11 and top 12.
        Rectangle rect = new (bounds.Left + (bounds.Width - 38) / 2, bounds.Top + (bounds.Height - 26) / 2, 38, 26);
        
        int radius = 4;
        int diameter = radius * 2;
        int cornerDiamater = radius * 2;

        // left/right and top/bottom are the origins of the 8x8 corner arcs; right = left + 38 - 9
        // and bottom = top + 26 - 9, so each arc ends one pixel inside the box edge.
        int left = rect.Left;
        int right = left + (rect.Width - (diameter + 1));
        int top = rect.Top;
        int bottom = top + (rect.Height - (cornerDiamater + 1));

        using GraphicsPath path = new ();
        // The figure is traced clockwise: top-right arc from 270 degrees, then bottom-right, the
        // tail, bottom-left and top-left. CloseAllFigures joins the last arc back to the first.
        path.AddArc(right, top, diameter, cornerDiamater, 270f, 90f);
        path.AddArc(right, bottom, diameter, cornerDiamater, 360f, 90f);
        // The tail leaves the bottom edge 6 px from the right, drops to 6 px below the box, and
        // returns to the edge 12 px from the right, so it lies outside rect.
        path.AddLines (
        [
            new PointF (rect.Right - 6, rect.Bottom - 1), new PointF (rect.Right - 6, rect.Bottom + 6),
            new PointF (rect.Right - 12, rect.Bottom - 1)
        ]);
        path.AddArc(left, bottom, diameter, cornerDiamater, 90f, 90f);
        path.AddArc(left, top, diameter, cornerDiamater, 180f, 90f);
        path.CloseAllFigures();
        
        DrawingTheme drawingTheme = ProjectProvider.DrawingTheme;

        if (QuickStyle.Shadow.Visible)
        {
            const int shadowMargin = 6;

            // If drawing semi-transparent color to Bitmap object. Otherwise drawing result will be wrong
            // because GDI+ different resolves process this situation.
            Color backColor = QuickStyle.Shadow.Color.ToColor (ProjectProvider.DrawingTheme);
            // The colour is made opaque for filling and its alpha is kept. The colour matrix below
            // puts the alpha back when the blurred bitmap is composited.
            int alpha = backColor.A;
            backColor = Color.FromArgb (255, backColor);

            // The bitmap is the box plus shadowMargin on every side: 38x26 becomes 50x38, leaving
            // blank room around the shape before blurring.
            Size bitmapSize = new (rect.Width + shadowMargin * 2, rect.Height + shadowMargin * 2);

            using (Bitmap bitmap = new (bitmapSize.Width, bitmapSize.Height, PixelFormat.Format32bppArgb))
            {
                using (Graphics bitmapGraphics = System.Drawing.Graphics.FromImage (bitmap))
                {
                    bitmapGraphics.Clear (Color.White);
                    using (Brush brush = new SolidBrush (backColor))
                    {
                        // Shifts the path so that rect's top-left corner lands at (shadowMargin,
                        // shadowMargin) inside the bitmap.
                        bitmapGraphics.TranslateTransform (-rect.Left + shadowMargin, -rect.Top + shadowMargin);
                        bitmapGraphics.FillPath (brush, path);
                    }
                }

                GaussianBlur gaussianBlur = new (shadowMargin) { BlurType = BlurType.Both };

                // ProcessImage returns a separate blurred bitmap, which is disposed by its own
                // using.
                using var preProcessBitmap = gaussianBlur.ProcessImage (bitmap);
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;

                 using ImageAttributes imageAttributes = new ();

                 // Places the blurred bitmap back where it was captured: its origin is the box
                 // origin minus the margin.
                 RectangleF destRectangle = new (
                     rect.Left - shadowMargin,
                     rect.Top - shadowMargin,
                     preProcessBitmap.Width,
                     preProcessBitmap.Height);
                 float shadowAngle = QuickStyle.Shadow.Angle;
                 float shadowDistance = 4;
                 Point center = new (0, 0);

                 // The shadow offset is a 4-pixel vector along the x axis, rotated by the style's
                 // shadow angle about the origin.
                 Point shadowOffSet = ImagingHelper.RotatePoint (new Point ((int)shadowDistance, 0), center, shadowAngle);

                 float shadowSize = QuickStyle.Shadow.Size;
                 // Size is a percentage, and 0 is treated as 100. Size 120 gives a factor of 0.2,
                 // so a 50 px wide bitmap grows by 10 to 60. Only Width and Height grow, so the
                 // shadow expands right and down from its top-left corner.
                 float scaleFactor = ((shadowSize == 0 ? 100 : shadowSize) - 100) / 100;

                 float expandWidth = destRectangle.Width * scaleFactor;
                 float expandHeight = destRectangle.Height * scaleFactor;

                 destRectangle.Width = destRectangle.Width + expandWidth;
                 destRectangle.Height = destRectangle.Height + expandHeight;

                 destRectangle.Offset (shadowOffSet.X, shadowOffSet.Y);

                 // GDI+ reads these three points as the destination's upper-left, upper-right and
                 // lower-left corners.
                 PointF[] destPoints = new []
                 {
                     new PointF(destRectangle.Left, destRectangle.Top),
                     new PointF(destRectangle.Left + destRectangle.Width, destRectangle.Top),
                     new PointF(destRectangle.Left, destRectangle.Top + destRectangle.Height)
                 };

                 // Identity matrix except the alpha row, which multiplies every pixel's alpha by
                 // the original shadow alpha; an alpha of 128 scales it by about 0.5.
                 float[][] colorMatrixElements =
                 [
                     new float[] { 1, 0, 0, 0, 0 },
                     new float[] { 0, 1, 0, 0, 0 },
                     new float[] { 0, 0, 1, 0, 0 },
                     new float[] { 0, 0, 0, alpha / 255f, 0 },
                     new float[] { 0, 0, 0, 0, 1 }
                 ];

                 ColorMatrix colorMatrix = new (colorMatrixElements);
                 imageAttributes.SetColorMatrix (colorMatrix);

                 g.DrawImage (preProcessBitmap, destPoints, new RectangleF (0, 0, preProcessBitmap.Width, preProcessBitmap.Height), GraphicsUnit.Pixel, imageAttributes);
            }
        }

        // Painting comes after the shadow so that the style's fill covers the shadow under the
        // shape.
        QuickStyle.Paint (new PaintLayerEventArgs (drawingTheme), g, rect, path, 0f, AppearanceDrawState.All, null);

        using StringFormat stringFormat = new (StringFormatFlags.NoWrap) { HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None, Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };

        using GdiFont font = Fonts.CreateDefaultFont (ProjectProvider.CurrentThemeFonts.MajorFontName, 8.25f, FontStyle.Regular, 1);
        Color foreColor = QuickStyle.GetForeColorValue(drawingTheme);

        // The sample text is centred both ways in the box, with no wrapping and no hotkey
        // underline.
        font.DrawString(g, "Abc", foreColor, rect, stringFormat);
    }

    public CalloutStyleGalleryButton (Widgets.IQuickStylesGallery popup, IQuickStyle quickStyle) : base (popup, quickStyle) {}
}
