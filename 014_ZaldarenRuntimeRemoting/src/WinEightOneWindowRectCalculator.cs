/*
 * Scales a raw window rectangle by the DPI that applies to the window's owning process. The
 * process's DPI awareness chooses the source: unaware processes use 96, system-aware ones the
 * screen DPI, per-monitor-aware ones a value derived from the nearest monitor's display mode.
 * Failures of the awareness or monitor queries are reported silently in the background and fall
 * back to 96, which makes the scale factor 1.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using Zaldaren.Model;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Runtime.Remoting
{
    internal sealed class WinEightOneWindowRectCalculator : WindowRectCalculatorBase
    {
        private const uint MONITOR_DEFAULTTONEAREST = 2;
        private const int ENUM_CURRENT_SETTINGS = -1;

        protected override Rectangle ScaleWindowRectForCurrentDpi(IWindow window, Rectangle initialWindowRect)
        {
            Tuple<float, float> windowDpi = GetWindowDpi(window);
            // Each factor is the DPI over 96, so 120 DPI gives 1.25.
            float dpiFactorX = windowDpi.Item1/DpiUnawareAppDpi;
            float dpiFactorY = windowDpi.Item2 / DpiUnawareAppDpi;

            // Position rounds up and size rounds to nearest: with factor 1.25, X = 101 becomes
            // 126.25 then 127, and Width = 801 becomes 1001.25 then 1001.
            return new Rectangle(
                (int) Math.Ceiling(initialWindowRect.X*dpiFactorX),
                (int) Math.Ceiling(initialWindowRect.Y*dpiFactorY),
                (int) Math.Round(initialWindowRect.Width*dpiFactorX),
                (int) Math.Round(initialWindowRect.Height*dpiFactorY));
        }
        
        private Tuple<float, float> GetWindowDpi(IWindow window)
        {
            PROCESS_DPI_AWARENESS dpiAwareness;

            try
            {
                uint windowProcessId;
                user32.GetWindowThreadProcessId(window.Handle, out windowProcessId);

                using (Process windowProcess = Process.GetProcessById((int) windowProcessId))
                {
                    // A non-zero HRESULT means failure; an exception carrying the window text and
                    // code in Data is sent without waiting, and the 96 default is returned.
                    int hr = ShCore.GetProcessDpiAwareness(windowProcess.Handle, out dpiAwareness);

                    if (hr != 0)
                    {
                        var e = new Exception("Error getting the dpi awareness of window.", Marshal.GetExceptionForHR(hr))
                                {
                                    Data =                                    {
                                                                                   { "WindowText", window.Text },
                                                                                   { "HResult", hr }
                                                                               }
                                };

                        ErrorReporter.SendSilentlyAsync(e).Forget();
                        return GetDpiUnawareAppDpi();
                    }
                }
            }
            catch (Win32Exception)
            {
                return GetDpiUnawareAppDpi();
            }

            switch (dpiAwareness)
            {
                case PROCESS_DPI_AWARENESS.PROCESS_DPI_UNAWARE:
                    return GetDpiUnawareAppDpi();
                case PROCESS_DPI_AWARENESS.PROCESS_SYSTEM_DPI_AWARE:
                    return GetSystemDpi();
                case PROCESS_DPI_AWARENESS.PROCESS_PER_MONITOR_DPI_AWARE:
                    return GetCurrentMonitorDpi(window);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private static Tuple<float, float> GetDpiUnawareAppDpi()
        {
            return Tuple.Create(96F, 96F);
        }

        private static Tuple<float, float> GetSystemDpi()
        {
            return Tuple.Create(ScreenDpi.DpiX, ScreenDpi.DpiY);
        }

        private Tuple<float, float> GetCurrentMonitorDpi(IWindow window)
        {
            // MONITOR_DEFAULTTONEAREST yields the monitor with the largest overlap, or the nearest
            // one when none overlaps, so a monitor handle always comes back.
            IntPtr monitor = user32.MonitorFromWindow(window.Handle, MONITOR_DEFAULTTONEAREST);

            var monitorInfo = new MONITORINFOEX();
            // cbSize must hold the structure size before the call so GetMonitorInfo fills the
            // extended layout that includes the device name.
            monitorInfo.cbSize = (uint) Marshal.SizeOf(monitorInfo);
            if (!user32.GetMonitorInfo(monitor, ref monitorInfo))
            {
                ErrorReporter.SendSilentlyAsync(new Exception("Error getting monitor info for " + window.Text + ".", new Exception("GetMonitorInfo error = " + Marshal.GetLastWin32Error()))).Forget();
                return GetDpiUnawareAppDpi();
            }

            var monitorWidth = monitorInfo.rcMonitor.Width;
            var monitorHeight = monitorInfo.rcMonitor.Height;

            var devMode = new DEVMODE();
            devMode.dmSize = (ushort)Marshal.SizeOf(devMode);
            devMode.dmDriverExtra = 0;
            // ENUM_CURRENT_SETTINGS (-1) asks for the mode the device is using right now rather
            // than a stored one.
            if (!user32.EnumDisplaySettings(monitorInfo.szDevice.ToLptStr(), ENUM_CURRENT_SETTINGS, ref devMode))
            {
                ErrorReporter.SendSilentlyAsync(new Exception("Error getting monitor settings for " + window.Text + ".", new Exception("EnumDisplaySettings error = " + Marshal.GetLastWin32Error()))).Forget();
                return GetDpiUnawareAppDpi();
            }

            // DPI is the ratio of the mode's pixel size to the monitor rectangle, times 96: a
            // 2880-pixel-wide mode over a 1920-wide rectangle gives 1.5 and so 144 DPI.
            float dpiX = ((float)devMode.dmPelsWidth / monitorWidth);
            float dpiY = ((float) devMode.dmPelsHeight / monitorHeight);

            return Tuple.Create(dpiX*DpiUnawareAppDpi, dpiY*DpiUnawareAppDpi);
        }
    }
}
