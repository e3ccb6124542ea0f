using Zaldaren.Drawing;
using Zaldaren.Runtime.InteropServices;
using System;
using System.Runtime.InteropServices;
using System.Drawing;

namespace Zaldaren.Capture.ImageCapture
{
    public sealed class WindowImageCapture
    {
        private WindowImageCapture() { }

        /// <summary>
        /// returns screenshot as a bitmap
        /// </summary>
        public static BitmapWrapper GetDesktopRegionImage(Rectangle region)
        {
            IntPtr hdcMain = IntPtr.Zero;

            IntPtr hWndDesktop = user32.GetDesktopWindow();
            if (hWndDesktop == IntPtr.Zero)
                return null;

            try
            {
                hdcMain = user32.GetDC(hWndDesktop);
                if (hdcMain == IntPtr.Zero)
                    return null;

                // The device context is released in the finally block even when GetImage returns
                // null or throws.
                return GetImage(hdcMain, region);
            }
            finally
            {
                if (hdcMain != IntPtr.Zero)
                    user32.ReleaseDC(hWndDesktop, hdcMain);
            }
        }

        /// <summary>
        /// Gets a window image
        /// </summary>
        private static BitmapWrapper GetImage(IntPtr hdcSrc, Rectangle rect )
        {
            IntPtr hdcDest = gdi32.CreateCompatibleDC(hdcSrc);
            if (hdcDest == IntPtr.Zero)
                return null;

            // Create a compatible bitmap and select it into our memory DC.
            IntPtr hBitmap = gdi32.CreateCompatibleBitmap(new HandleRef(0, hdcSrc), rect.Width, rect.Height);
            if (hBitmap == IntPtr.Zero)
            {
                hBitmap = InternalCreateCompatibleBitmap(rect.Width, rect.Height);
                if (hBitmap == IntPtr.Zero)
                {
                    // The memory DC is deleted here because the finally block below is not yet
                    // active.
                    gdi32.DeleteDC(hdcDest);
                    return null;
                }
            }

            IntPtr hBitmapOut = IntPtr.Zero;
            try
            {
                // The previous object is kept so it can be selected back before the DC is deleted.
                hBitmapOut = gdi32.SelectObject(hdcDest, hBitmap);

                // Draw window into our memory DC.
                gdi32.BitBlt(new HandleRef(null, hdcDest), 0, 0, rect.Width, rect.Height, 
                             new HandleRef(null, hdcSrc), rect.Left, rect.Top, RasterOp.SRCCOPY);

                // return the bitmap as Bitmap
                return BitmapWrapper.FromHBitmap(hBitmap, hdcDest);
            }
            finally
            {
                if (hBitmapOut != IntPtr.Zero)
                    gdi32.SelectObject(hdcDest, hBitmapOut);

                // The GDI bitmap is always deleted, so FromHBitmap must produce its own copy for
                // the returned image to stay valid.
                gdi32.DeleteObject(hBitmap);
                gdi32.DeleteDC(hdcDest);
            }
        }

        /// <summary>
        /// on 64bit systems, compatible bitmap creation via cross-api is flawed, so
        /// we have to resort to another more reliable method
        /// </summary>
        private static IntPtr InternalCreateCompatibleBitmap(int nWidth, int nHeight)
        {
            using (BitmapWrapper bmp = new BitmapWrapper(nWidth, nHeight))
            {
                // The managed bitmap is disposed on return; only the GDI handle created from it
                // survives and the caller must delete it.
                return bmp.GetHbitmap(Color.FromArgb(0));
            }
        }
    }
}
