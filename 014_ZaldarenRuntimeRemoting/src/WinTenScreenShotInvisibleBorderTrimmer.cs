/*
 * On Windows 10 and later, cuts the invisible resize border out of a window screenshot, then
 * paints a 1-pixel gray frame around the result.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Drawing;
using Zaldaren.Win32;

namespace Zaldaren.Runtime.Remoting
{
    internal static class WinTenScreenShotInvisibleBorderTrimmer
    {
        private const int PaintedBorderThickness = 1;

        public static Image Trim(IWindow window, Image windowScreenShot)
        {
            if (!OS.IsWin10OrAbove)
                return windowScreenShot;

            Rectangle windowBounds = window.Bounds;
            Rectangle windowClientRect = window.ClientRectangle;
            
            // Equal outer and client widths mean there is no side border to strip.
            if (windowBounds.Width == windowClientRect.Width)
                return windowScreenShot;

            // Half the width difference is the border on each side, e.g. bounds 816 and client 800
            // give 8.
            int invisibleBorderWidth = (int) Math.Floor((windowBounds.Width - windowClientRect.Width)/2F);

            Image croppedWindowScreenShot = null;

            try
            {
                // The left and right borders and a bottom strip of the same width are cut off; the
                // top edge is kept.
                croppedWindowScreenShot = windowScreenShot.Crop(new Rectangle(invisibleBorderWidth, 0,
                    windowScreenShot.Width - (2*invisibleBorderWidth), windowScreenShot.Height - invisibleBorderWidth));

                DrawScreenShotBorder(croppedWindowScreenShot);
            }
            catch
            {
                // On failure the partial crop is released and the untouched original is returned.
                croppedWindowScreenShot?.Dispose();
                return windowScreenShot;
            }

            // On success the input image is disposed, so callers must use only the returned one.
            windowScreenShot.Dispose();
            return croppedWindowScreenShot;
        }

        private static void DrawScreenShotBorder(Image screenShot)
        {
            using (Graphics graphics = Graphics.FromImage(screenShot))
            {
                using (Pen borderPen = new Pen(Color.Gray, PaintedBorderThickness))
                {
                    graphics.DrawRectangle(borderPen, 0, 0, screenShot.Width - PaintedBorderThickness, screenShot.Height - PaintedBorderThickness);
                }
            }
        }
    }
}
