/*
 * Template for the version-specific calculators: reads a raw rectangle from the OS, forces each
 * zero side to 1, and lets the subclass scale it for DPI. CalculateRect starts from GetWindowRect
 * in screen coordinates, CalculateClientRect from GetClientRect, whose origin is 0,0.
 */
using System.Drawing;
using Zaldaren.Model;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Runtime.Remoting
{
    internal abstract class WindowRectCalculatorBase : IWindowRectCalculator
    {
        protected const int DpiUnawareAppDpi = 96;

        protected IErrorReporter ErrorReporter => Instances.ErrorReporter;

        public Rectangle CalculateRect(IWindow window)
        {
            var windowRect = new RECT();
            user32.GetWindowRect(window.Handle, ref windowRect);
            return CalculateCore(window, windowRect);
        }

        public Rectangle CalculateClientRect(IWindow window)
        {
            var windowRect = new RECT();
            user32.GetClientRect(window.Handle, ref windowRect);
            return CalculateCore(window, windowRect);
        }

        private Rectangle CalculateCore(IWindow window, RECT windowRect)
        {
            // http://stackoverflow.com/questions/31087882/why-is-getwindowrect-returning-incorrect-values-when-called-repeatedly
            if (windowRect.Width == 0) windowRect.Width = 1;
            // A zero side would make new Bitmap in Window.GetScreenShot throw, so both sides are
            // kept at least 1.
            if (windowRect.Height == 0) windowRect.Height = 1;

            return ScaleWindowRectForCurrentDpi(window, (Rectangle)windowRect);
        }

        protected abstract Rectangle ScaleWindowRectForCurrentDpi(IWindow window, Rectangle initialWindowRect);
    }
}
