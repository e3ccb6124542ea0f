using System;
using System.Windows.Media;
using System.Windows;
using System.Windows.Media.Imaging;



namespace System.Windows.Media.Imaging
{
    /// <summary>
    /// Provides extensions for rendering text on .Net WriteableBitmaps.
    /// </summary>
    public static class WriteableBitmapTextExtensions
    {

        /// <summary>
        /// Draws the specified text, typeface, font size and color.
        /// </summary>
        /// <param name="wBmp">The w BMP.</param>
        /// <param name="at">At.</param>
        /// <param name="text">The text.</param>
        /// <param name="typeFace">The type face.</param>
        /// <param name="fontSize">Size of the font.</param>
        /// <param name="color">The color.</param>
        public static void DrawText(this WriteableBitmap wBmp, Point at, string text, Typeface typeFace, double fontSize, Color color)
        {
            // The culture is fixed, so text shaping never depends on the machine's current
            // culture.
            var ft = new FormattedText(text, new System.Globalization.CultureInfo("en-us"), FlowDirection.LeftToRight, typeFace, fontSize, new SolidColorBrush(color));
            wBmp.DrawText(at, ft);
            
        }
        /// <summary>
        /// Draws the specified text in the form of a FormattedText object.
        /// </summary>
        /// <param name="wBmp">The w BMP.</param>
        /// <param name="at">At.</param>
        /// <param name="text">The text.</param>
        public static void DrawText(this WriteableBitmap wBmp, Point at, FormattedText text)
        {
            // Text is drawn into an off-screen visual at the origin, then rendered to a bitmap and
            // blitted onto the target at the requested position.
            var dv = new DrawingVisual();
            var dc = dv.RenderOpen();

            dc.DrawText(text, new Point(0, 0));

            dc.Close();

            // WPF measures text in device-independent units of 1/96 inch, so the size is scaled to
            // the image's DPI. At 144 DPI, text 100 units wide needs 150 pixels.
            var rtb = new RenderTargetBitmap(Convert.ToInt32((text.Width) * wBmp.DpiX / 96), Convert.ToInt32((text.Height) * wBmp.DpiY / 96), wBmp.DpiX, wBmp.DpiY, PixelFormats.Pbgra32);

            rtb.Render(dv);
            // Rect sizes use rtb.PixelWidth and rtb.PixelHeight, which are the pixel counts
            // given above.
            wBmp.Blit(new Rect(at.X, at.Y, rtb.PixelWidth, rtb.PixelHeight), new WriteableBitmap(rtb), new Rect(0, 0, rtb.PixelWidth, rtb.PixelHeight));
        }
    }
}
