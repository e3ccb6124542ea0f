/*
 * Renders text centred on a square of solid background into a frozen WPF bitmap. The square is
 * drawn in device-independent units and then rasterised at the requested DPI.
 */
namespace Zaldaren.Drawing
{
    using System.Globalization;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using Zaldaren.Collections;

    public static class BitmapUtility
    {
        public static BitmapSource CreateSquareBitmapWithCenteredText(
            string text,
            double bitmapWidthAndHeight,
            double percentOfBitmapHeight,
            double dpi,
            Typeface typeface,
            Brush background,
            Brush foreground)
        {
            var drawingVisual = new DrawingVisual();
            using (var drawingContext = drawingVisual.RenderOpen())
            {
                drawingContext.DrawRectangle(background, null, new Rect(0d, 0d, bitmapWidthAndHeight, bitmapWidthAndHeight));

                if (!string.IsNullOrEmpty(text))
                {
                    // The font size is a fraction of the square's side; a 100-unit square with
                    // percentOfBitmapHeight 0.5 gives 50-unit text.
                    var formattedText = new FormattedText(
                        text,
                        CultureInfo.InvariantCulture,
                        FlowDirection.LeftToRight,
                        typeface,
                        bitmapWidthAndHeight * percentOfBitmapHeight,
                        foreground);
                    // Dividing the height by 0.525 instead of 0.5 moves the text slightly above
                    // the exact vertical centre.
                    drawingContext.DrawText(formattedText, new Point((bitmapWidthAndHeight * 0.5) - (formattedText.Width * 0.5), (bitmapWidthAndHeight * 0.5) - (formattedText.Height * 0.525)));
                }
            }

            // Pixel size is the side scaled by dpi/96: a 100-unit square at 192 dpi becomes
            // 200×200 pixels.
            var renderTarget = new RenderTargetBitmap(
                (bitmapWidthAndHeight * dpi / 96d).RoundToInt(),
                (bitmapWidthAndHeight * dpi / 96d).RoundToInt(),
                dpi,
                dpi,
                PixelFormats.Pbgra32);
            renderTarget.Render(drawingVisual);
            // Freezing makes the bitmap read-only, so it can be shared across threads.
            renderTarget.Freeze();
            return renderTarget;
        }
    }
}
