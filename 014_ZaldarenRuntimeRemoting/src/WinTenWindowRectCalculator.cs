/*
 * Scales a raw window rectangle by the window's own DPI from GetDpiForWindow, rounding position up
 * and size to nearest.
 */
using System;
using System.Drawing;
using Zaldaren.Model;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Runtime.Remoting
{
    internal sealed class WinTenWindowRectCalculator : WindowRectCalculatorBase
    {
        protected override Rectangle ScaleWindowRectForCurrentDpi(IWindow window, Rectangle initialWindowRect)
        {
            // A window at 144 DPI gives a factor of 1.5; one at 96 gives 1.
            float dpiFactor = (float)user32.GetDpiForWindow(window.Handle)/DpiUnawareAppDpi;

            return new Rectangle(
                (int)Math.Ceiling(initialWindowRect.X * dpiFactor),
                (int)Math.Ceiling(initialWindowRect.Y * dpiFactor),
                (int)Math.Round(initialWindowRect.Width * dpiFactor),
                (int)Math.Round(initialWindowRect.Height * dpiFactor));
        }
    }
}
