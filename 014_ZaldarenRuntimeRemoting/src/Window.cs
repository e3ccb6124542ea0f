/*
 * Wraps a native window handle and reads everything live from the OS on each access: title, class,
 * minimized and cloaked state, styles and DPI-scaled rectangles. Bounds and ClientRectangle go
 * through WindowRectCalculator, which picks the scaling by OS version. GetScreenShot sizes its
 * bitmap from Bounds, renders the window into it with PrintWindow, then hands the image to the
 * Windows 10 border trimmer.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Text;
using Zaldaren.Drawing;
using Zaldaren.Model;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Win32;
using Rectangle = System.Drawing.Rectangle;

namespace Zaldaren.Runtime.Remoting
{
    public sealed class Window : IWindow
    {
        private const int PW_RENDERFULLCONTENT = 0x00000002;

        private readonly IntPtr hWnd;

        public override int GetHashCode()
        {
            // Folds the upper 32 bits of the handle into the lower ones so 64-bit handles hash on
            // both halves.
            return (int)(hWnd.ToInt64() ^ (hWnd.ToInt64() >> 32));
        }

        public IntPtr Handle
        {
            get { return hWnd; }
        }

        public string Text
        {
            get
            {
                string text = user32.GetWindowText(hWnd);

                // An untitled window reports its class name instead, so Text is only empty when
                // the class name lookup also yields nothing.
                return text.Length > 0 ? text : ClassName;
            }
        }

        /// <summary>
        /// The function retrieves the name of the class to which the specified window belongs.
        /// </summary>
        public string ClassName
        {
            get
            {
                // The builder is capped at 260 characters; GetClassName truncates anything longer
                // to fit.
                var sb = new StringBuilder( 260, 260 );
                user32.GetClassName( hWnd, sb, sb.Capacity );
                return sb.ToString( );
            }
        }

        public bool IsIconic
        {
            get { return user32.IsIconic( hWnd ) != 0; }
            set
            {
                if ( value )
                {
                    user32.SendMessage(hWnd, Messages.WM_SYSCOMMAND, (IntPtr)WindowsMessage.SC_MINIMIZE, IntPtr.Zero );
                    return;
                }

                Restore();
            }
        }

        public Rectangle Bounds
        {
            get { return WindowRectCalculator.CalculateRect(this); }
        }

        public Rectangle ClientRectangle
        {
            get { return WindowRectCalculator.CalculateClientRect(this); }
        }

        public bool IsCloaked
        {
            get
            {
                if (!OS.IsWin8OrAbove)
                    return false;

                int isCloaked = 0;
                // The cloaked flag counts only when the DWM call succeeds by returning 0 and
                // writes a non-zero value; any failure reads as not cloaked.
                return DwmApi.DwmGetWindowAttribute(Handle, DWMWindowAttribute.DWMWA_CLOAKED, ref isCloaked, 4) == 0 && isCloaked != 0;
            }
        }

        private static int PrintWindowFlags
        {
            get
            {
                // PW_RENDERFULLCONTENT is requested only from Windows 8.1 on; earlier systems get
                // no flags.
                if (!OS.IsWin81OrAbove)
                    return 0;
                
                return PW_RENDERFULLCONTENT;
            }
        }

        public void Restore( )
        {
            // Only a minimized window gets the restore command; bringing it to the top and to the
            // foreground happens either way.
            if (IsIconic)
                user32.SendMessage(hWnd, Messages.WM_SYSCOMMAND, (IntPtr)WindowsMessage.SC_RESTORE, IntPtr.Zero);

            user32.BringWindowToTop(hWnd);
            user32.SetForegroundWindow(hWnd);
        }

        /// <summary>
        /// Gets this Window instance the specified Win32
        /// window style attributes in AND fashion.
        /// </summary>
        public WindowStyles WindowStyle
        {
            get
            {
                return (WindowStyles)user32.GetWindowLongPtr(hWnd, InteropConstants.GWL_STYLE);
            }
        }


        /// <summary>
        /// Gets this Window instance the specified Win32
        /// window ex-style attributes in AND fashion.
        /// </summary>
        public ExtendedWindowStyles ExtendedWindowStyle
        {
            get
            {
                return (ExtendedWindowStyles)user32.GetWindowLongPtr(hWnd, InteropConstants.GWL_EXSTYLE);
            }
        }

        public Image GetScreenShot()
        {
            Rectangle bounds = Bounds;
            // The bitmap takes the DPI-scaled Bounds size, which is at least 1 by 1 because the
            // base calculator raises zero sides.
            var bitmap = new Bitmap(bounds.Width, bounds.Height, PixelFormat.Format32bppPArgb);

            bool success;
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                IntPtr hdc = g.GetHdc();

                try
                {
                    success = user32.PrintWindow(new HandleRef(this, Handle), hdc, (uint)PrintWindowFlags);
                }
                finally
                {
                    // The device context must be released before the Graphics object is disposed,
                    // and the finally block ensures that even when PrintWindow throws.
                    g.ReleaseHdc(hdc);
                }
            }

            // The trimmer may return a new image and dispose this bitmap, and the caller owns
            // whatever comes back; a failed capture returns null.
            if (success)
                return WinTenScreenShotInvisibleBorderTrimmer.Trim(this, bitmap);

            bitmap.Dispose();
            return null;
        }

        public Window(IntPtr hWnd)
        {
            this.hWnd = hWnd;
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
