/*
 * Tests a URL in a hidden browser and raises TestCompleted once with success, navigation error or
 * framing error. For the current-window case the URL is loaded inside an iframe on a generated
 * local page, so pages that refuse framing are detected. The outcome is decided by whichever comes
 * first: the browser becoming ready, or a 3000 ms timer.
 */
#region Imports

using System;
using System.Windows.Forms;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Resources;
using Zaldaren.Web;
using Zaldaren.Windows.Forms.Web;
using Timer = System.Windows.Forms.Timer;

#endregion

namespace Zaldaren.Design
{
    /// <summary>
    /// Represents a Test of a given Url
    /// </summary>
    internal sealed class UrlTest
    {
        private const string FrameBaseString = "<iframe src=\"{0}\"/>";
        private const int TimeoutInterval = 3000;
        private const string ForbidFramingResult = "res://ieframe.dll/forbidframing.htm";
        private static readonly System.Drawing.Size BrowserSize = new(800, 600);

        /// <summary>
        /// Initializes a new Session of the UrlTest class
        /// </summary>
        internal UrlTest(string url, Enums.BrowserWindowType browserWindowType)
        {
            var webBrowser = new HiddenWebBrowser(BrowserSize); //For performance reasons, we keep WebBrowser hidden.
            // Only the current-window case is wrapped in an iframe; any other window type
            // navigates to the URL directly.
            webBrowser.UrlString = browserWindowType == Enums.BrowserWindowType.Current ? LocalWebFiles.Create(string.Format(FrameBaseString, url), true).HtmlFilePath : url;

            var browserTimer = new Timer {Enabled = true, Interval = TimeoutInterval};
            bool framingError = false, navigationError = false;
            var complete = false;

            webBrowser.Navigating += (_, args) =>
            {
                // A navigation to a URI containing ForbidFramingResult means the page refused to
                // be framed.
                if (args.Url.AbsoluteUri.Contains(ForbidFramingResult, StringComparison.OrdinalIgnoreCase))
                {
                    framingError = true;
                }
            };

            webBrowser.NavigateError += (_, _) =>
            {
                navigationError = true;
            };

            webBrowser.Ready += (_, _) =>
            {
                // Both the Ready and Tick handlers write back the returned true. Whichever fires
                // first reports the result, and later calls do nothing.
                complete = HandleCompletion(webBrowser, browserTimer, url, complete, navigationError, framingError);
            };

            browserTimer.Tick += (_, _) =>
            {
                complete = HandleCompletion(webBrowser, browserTimer, url, complete, navigationError, framingError);
            };
        }

        private bool HandleCompletion(HiddenWebBrowser webBrowser, Timer browserTimer, string url, bool complete, bool navigationError, bool framingError)
        {
            if (!complete)
            {
                var urlTestResult = UrlTestResult.Success;
                if (navigationError)
                {
                    urlTestResult = UrlTestResult.NavigationError;
                }

                // The framing check comes after the navigation check, so a framing error wins when
                // both flags are set.
                if (framingError)
                {
                    urlTestResult = UrlTestResult.FrameError;
                }

                // The browser and timer are disposed before the event is raised, so the test ends
                // after the first report.
                webBrowser.Dispose();
                browserTimer.Dispose();
                NotifyTestCompleted(url, urlTestResult);
            }
            return true;
        }


        /// <summary>
        /// Event Handler for Test Completion event.
        /// </summary>
        internal event EventHandler<UrlTestEventArgs>? TestCompleted;

        #region Event Management
        private void OnTestCompleted(UrlTestEventArgs e) => TestCompleted?.Invoke(this, e);
        #endregion
        #region Notification
        private void NotifyTestCompleted(string testUrl, UrlTestResult urlTestResult) => OnTestCompleted(new UrlTestEventArgs(testUrl, urlTestResult));
        #endregion
    }
}
