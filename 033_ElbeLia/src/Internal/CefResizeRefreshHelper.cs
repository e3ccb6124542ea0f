using System;
using System.Windows;
using System.Windows.Threading;
using CefSharp;
using CefSharp.Wpf;

namespace ElbeLia.Internal
{
    /// <summary>
    /// Debounces browser repaints: a burst of size changes produces one invalidate, 200 ms after
    /// the last change.
    /// </summary>
    internal sealed class CefResizeRefreshHelper
    {
        private const int ResizeDelay = 200;
        private readonly DispatcherTimer resizeTimer;

        public CefResizeRefreshHelper(ChromiumWebBrowser cefBrowser)
        {
            // A deferred resize timer prevents CEF from lagging on multiple updates to the browser size
            resizeTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(ResizeDelay) };
            resizeTimer.Tick += (_, _) =>
            {
                // One-shot: the timer only runs again when another size change restarts it.
                resizeTimer.Stop();
                // Before initialization there is no browser host to invalidate.
                if (cefBrowser.IsBrowserInitialized)
                {
                    IBrowserHost host = ((IWebBrowser)cefBrowser).GetBrowserHost();
                    host.Invalidate(PaintElementType.View);

                    // Get the version of Chromium that CefSharp is using
                    var version = new Version(Cef.ChromiumVersion);
                }
            };

            // Any time that the browser gets resized, start or reset the timer
            ((FrameworkElement)cefBrowser).SizeChanged += (_, _) =>
            {
                // Stop then Start restarts the full interval, so each size change pushes the
                // repaint back.
                resizeTimer.Stop();
                resizeTimer.Start();
            };
        }
    }
}
