using System;
using System.Windows.Threading;
using CefSharp;
using CefSharp.Wpf;

namespace ElbeLia.Internal;

/// <summary>
/// Invalidates the CEF browser view once its size has stopped changing
/// for a short delay, so that the rendered content is refreshed.
/// </summary>
internal sealed class CefResizeRefreshHelper
{
    private readonly DispatcherTimer resizeTimer;
    const int ResizeDelay = 200; // in milliseconds

    public CefResizeRefreshHelper(ChromiumWebBrowser cefBrowser)
    {
        resizeTimer = new()
        {
            Interval = TimeSpan.FromMilliseconds(ResizeDelay)
        };

        resizeTimer.Tick += (_, _) =>
        {
            // Stopping makes the timer one-shot per resize burst.
            resizeTimer.Stop();

            // Before initialization there is no browser host to invalidate.
            if (cefBrowser.IsBrowserInitialized)
            {
                cefBrowser.GetBrowserHost().Invalidate(PaintElementType.View);
                new Version(Cef.ChromiumVersion);
            }
        };

        cefBrowser.SizeChanged += (_, _) =>
        {
            // Restarting on every size change debounces resizing: the tick fires only after 200 ms
            // with no further change, so a drag invalidates once at the end.
            resizeTimer.Stop();
            resizeTimer.Start();
        };
    }
}
