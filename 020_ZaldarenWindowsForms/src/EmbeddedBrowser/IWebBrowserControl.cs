/*
 * Joins control geometry and window handle with page loading, developer tools, disposal and the
 * inherited script host.
 */
using System;
using System.Drawing;

namespace Zaldaren.Windows.Forms.EmbeddedBrowser
{
    public interface IWebBrowserControl : IDisposable, IJavaScriptHost
    {
        Point Location { get; set; }
        Size Size { get; set; }
        int Width { get; set; }
        int Height { get; set; }
        IntPtr Handle { get; }
        bool IsDevToolsOpen { get; }
        /// <summary>
        /// State flags for browser setup, main frame scripting and disposal.
        /// </summary>
        bool IsBrowserInitialized { get; }
        bool CanExecuteJavascriptInMainFrame { get; }
        bool IsDisposed { get; }

        void Load(string url);
        void BringToFront();
        void ShowDevTools();
    }
}
