// Stand-in for CefSharp.Wpf (the WPF control of the embedded Chromium browser), which no package
// registry here serves; it goes with the CefSharp stand-in (CefSharp.cs). The control is a plain,
// empty WPF control: it has no browser engine, records the address it is told to load, reports the
// page as loaded (no document) and runs no script; it has no developer tools to dock.
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace CefSharp.Wpf
{
    /// <summary>The WPF browser control: empty; it becomes "initialized" once loaded into a window.</summary>
    public class ChromiumWebBrowser : Control, IWebBrowser
    {
        private readonly EmptyBrowser browser;

        public ChromiumWebBrowser()
            : this(string.Empty)
        {
        }

        public ChromiumWebBrowser(string address)
        {
            Address = address;
            browser = new EmptyBrowser(() => Address);
            Loaded += (_, _) =>
            {
                if (!IsBrowserInitialized && !IsDisposed)
                {
                    IsBrowserInitialized = true;
                    IsBrowserInitializedChanged?.Invoke(this, new DependencyPropertyChangedEventArgs());
                }
            };
        }

        public string Address { get; private set; }

        public bool IsBrowserInitialized { get; private set; }

        /// <summary>Nothing is ever fetched, so the browser is never loading.</summary>
        public bool IsLoading => false;

        public bool IsDisposed { get; private set; }

        public bool CanExecuteJavascriptInMainFrame => false;

        public IContextMenuHandler MenuHandler { get; set; }

        public ILifeSpanHandler LifeSpanHandler { get; set; }

        public IJsDialogHandler JsDialogHandler { get; set; }

        public IRequestHandler RequestHandler { get; set; }

        public IKeyboardHandler KeyboardHandler { get; set; }

        public IFocusHandler FocusHandler { get; set; }

        public IDownloadHandler DownloadHandler { get; set; }

        public IRequestContext RequestContext { get; set; }

        public JavascriptBinding.JavascriptObjectRepository JavascriptObjectRepository { get; } = new JavascriptBinding.JavascriptObjectRepository();

        public event DependencyPropertyChangedEventHandler IsBrowserInitializedChanged;

        public event EventHandler<LoadingStateChangedEventArgs> LoadingStateChanged;

        /// <summary>Raised when a frame has loaded; the empty page has no frame that loads.</summary>
        public event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;

        /// <summary>Raised when a load fails; nothing is fetched, so nothing fails.</summary>
        public event EventHandler<LoadErrorEventArgs> LoadError;

        /// <summary>Messages the page's script posts; no script runs, so none comes.</summary>
        public event EventHandler<JavascriptMessageReceivedEventArgs> JavascriptMessageReceived;

        /// <summary>Messages of the page's console; an empty page writes none.</summary>
        public event EventHandler<ConsoleMessageEventArgs> ConsoleMessage;

        public IBrowser GetBrowser() => browser;

        /// <summary>Records the address; the empty page is at once "loaded".</summary>
        public void Load(string url)
        {
            Address = url;
            LoadingStateChanged?.Invoke(this, new LoadingStateChangedEventArgs(browser, false, false, false));
        }

        public Task<JavascriptResponse> EvaluateScriptAsync(string script, TimeSpan? timeout = null, bool useImmediatelyInvokedFuncExpression = false)
            => Task.FromResult(new JavascriptResponse { Success = false, Message = "No browser engine." });

        /// <summary>Docks developer tools into the form; there are none, so no control is returned.</summary>
        public System.Windows.Forms.Control ShowDevToolsDocked(System.Windows.Forms.Control parentControl, string controlName = null,
            System.Windows.Forms.DockStyle dockStyle = System.Windows.Forms.DockStyle.Fill, int inspectElementAtX = 0, int inspectElementAtY = 0) => null;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            IsDisposed = true;
            ConsoleMessage = null;
            JavascriptMessageReceived = null;
            FrameLoadEnd = null;
            LoadError = null;
            LoadingStateChanged = null;
        }
    }
}
