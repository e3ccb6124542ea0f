/*
 * Chooses the rectangle calculator for the running OS version and forwards each call to it.
 * Windows 7 and unknown versions get unscaled rectangles, Windows 8 and 8.1 scale by the owning
 * process's DPI awareness, and the Windows 10 entries scale by the window's own DPI. The
 * calculator instances are created once and shared by every window.
 */
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Win32;

namespace Zaldaren.Runtime.Remoting
{
    internal static class WindowRectCalculator
    {
        private static readonly IDictionary<WindowsVersion, IWindowRectCalculator>
            WindowRectCalculators = new Dictionary<WindowsVersion, IWindowRectCalculator>
                                        {
                                            {WindowsVersion.Win7, new LegacyWindowRectCalculator()},
                                            {WindowsVersion.Unknown, new LegacyWindowRectCalculator()},
                                            {WindowsVersion.Win81, new WinEightOneWindowRectCalculator()},
                                            {WindowsVersion.Win8, new WinEightOneWindowRectCalculator()},
                                            {WindowsVersion.Win10, new WinTenWindowRectCalculator()},
                                            {WindowsVersion.Win10NovemberUpdate, new WinTenWindowRectCalculator()},
                                            {WindowsVersion.Win10AnniversaryUpdate, new WinTenWindowRectCalculator()},
                                            {WindowsVersion.Win10CreatorsUpdate, new WinTenWindowRectCalculator()},
                                            {WindowsVersion.Win10Latest, new WinTenWindowRectCalculator()}
                                        };

        public static Rectangle CalculateRect(IWindow window)
        {
            return GetWindowRectCalculator().CalculateRect(window);
        }

        public static Rectangle CalculateClientRect(IWindow window)
        {
            return GetWindowRectCalculator().CalculateClientRect(window);
        }

        private static IWindowRectCalculator GetWindowRectCalculator()
        {
            // A version missing from the table throws ArgumentOutOfRangeException, so each new
            // WindowsVersion member needs an entry here before Bounds or ClientRectangle can be
            // read on that system.
            if (WindowRectCalculators.ContainsKey(OS.Version))
                return WindowRectCalculators[OS.Version];

            throw new System.ArgumentOutOfRangeException($"Add window rect calculator support for {OS.Version}");
        }
    }
}
