/*
 * Draws a square filled with the background brush and, if text is given, that text centered in it,
 * then renders it to a frozen bitmap sized for the requested dpi.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

internal static class BitmapUtility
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

        // step 1: create a bitmap with text rendered into it
        var drawingVisual = new DrawingVisual();
        using (DrawingContext drawingContext = drawingVisual.RenderOpen())
        {
            drawingContext.DrawRectangle(background, null,
                new Rect(0, 0, bitmapWidthAndHeight, bitmapWidthAndHeight));
            // With null or empty text the bitmap holds only the background.
            if (!string.IsNullOrEmpty(text))
            {
                var ft = new FormattedText(
                    text,
                    System.Globalization.CultureInfo.InvariantCulture,
                    FlowDirection.LeftToRight,
                    typeface,
                    bitmapWidthAndHeight * percentOfBitmapHeight,
                    foreground);

                // The text box is centered horizontally, but vertically it is raised slightly by
                // using 0.525 of its height: side 100 and text height 40 gives y = 50 - 21 = 29.
                drawingContext.DrawText(ft, new Point(bitmapWidthAndHeight * 0.5 - (ft.Width * 0.5),
                    bitmapWidthAndHeight * 0.5 - (ft.Height * 0.525)));
            }
        }

        // Drawing units are 1/96 inch, so the pixel size scales by dpi/96: side 100 at 144 dpi
        // becomes 150 pixels.
        var renderTargetBitmap = new RenderTargetBitmap(
            (bitmapWidthAndHeight * dpi / 96d).RoundToInt(),
            (bitmapWidthAndHeight * dpi / 96d).RoundToInt(),
            dpi, dpi,
            PixelFormats.Pbgra32);
        renderTargetBitmap.Render(drawingVisual);
        // Freezing makes the returned bitmap immutable and usable from other threads.
        renderTargetBitmap.Freeze();

        return renderTargetBitmap;
    }
}
