using System;

namespace Zaldaren.Capture.InputEvents.Helper
{
    /// <summary>
    /// WebPageLoaded event arguments
    /// </summary>
    public sealed class WebPageLoadedEventArgs : EventArgs
    {
        /// <summary>
        /// Handle to the shell document window
        /// </summary>
        public IntPtr Handle { get; }

        /// <summary>
        /// The URL of the new page just loaded. This is an absolute URL.
        /// </summary>
        public string Url { get; }

        /// <summary>
        /// Stores the window handle and URL as given; neither is checked here, so a zero handle or
        /// null URL passes through.
        /// </summary>
        public WebPageLoadedEventArgs(IntPtr hWnd, string url)
        {
            this.Handle = hWnd;
            this.Url = url;
        }
    }
}
