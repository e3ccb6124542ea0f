using System;
using System.Drawing;

using Zaldaren.Runtime.InteropServices;

using static Zaldaren.Runtime.InteropServices.DeviceCap;

namespace Zaldaren.Drawing;

public static class TextRendererHelper
{
    /// <summary>
    /// Gets a DPI scaling safe font for use when using 96 DPI try picked values with <see cref="TextRenderer"/> on different scaling settings.
    /// </summary>
    /// <param name="fontFamily">Font family such as <c>Arial</c>.</param>
    /// <param name="fontSizePixels96Dpi">Font size in pixels that will yield correct rendering at 96 DPI.</param>
    /// <param name="fontStyle">The <see cref="FontStyle"/> to apply. Note that the <see cref="Font"/> does not
    /// support all styles in all font families.</param>
    /// <returns>Font object suitable for using with DPI scaling and with <see cref="TextRenderer"/> methods.</returns>
    public static Font GetTextRendererDpiSafeFont(string fontFamily, float fontSizePixels96Dpi, FontStyle fontStyle = FontStyle.Regular) {
        using var font = new Font(fontFamily, fontSizePixels96Dpi, fontStyle, GraphicsUnit.Pixel);
        var hdc = user32.GetDC(IntPtr.Zero);
        try {
            float logPxPerInchY = gdi32.GetDeviceCaps(hdc, LOGPIXELSY);
            float sizeInPoints = font.SizeInPoints;
            // The point size is lowered in 0.001 steps until rounding to nearest gives the same
            // pixel count as rounding up, so the font never renders one pixel larger than
            // intended.
            while (true) {
                double sizeInPixels = sizeInPoints * logPxPerInchY / 72.0;
                int roundUp = (int)Math.Ceiling(sizeInPixels);
                int roundRegular = (int)Math.Round(sizeInPixels);
                if (roundUp <= roundRegular) { break; }
                sizeInPoints -= 0.001f;
            }
            // Dividing by 96 turns the corrected size into a point size that display scaling maps
            // back to the intended pixels. At 144 DPI the multiplier is 1.5.
            float pixelMultiplier = logPxPerInchY / 96f;
            float sizeInWorldUnits = sizeInPoints * pixelMultiplier;
            return new Font(fontFamily, sizeInWorldUnits, fontStyle, GraphicsUnit.Point);
        }
        finally {
            // The screen DC taken above must always be released, even when font creation throws.
            user32.ReleaseDC(IntPtr.Zero, hdc);
        }
    }
}
