// Stand-in for CefSharp (the embedded Chromium browser: CefSharp, CefSharp.WinForms,
// CefSharp.OffScreen), which no package registry here serves. It has no browser engine: a
// browser control is a plain, empty control; it records the address it is told to load, reports
// the page as loaded (no document), runs no script (every evaluation fails) and shows no content;
// its developer tools have no browser to talk to (every command fails).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace CefSharp
{
    public enum CefTerminationStatus
    {
        AbnormalTermination,
        ProcessWasKilled,
        ProcessCrashed,
        OutOfMemory,
    }

    [Flags]
    public enum CefEventFlags : uint
    {
        None = 0,
        CapsLockOn = 1 << 0,
        ShiftDown = 1 << 1,
        ControlDown = 1 << 2,
        AltDown = 1 << 3,
        LeftMouseButton = 1 << 4,
        MiddleMouseButton = 1 << 5,
        RightMouseButton = 1 << 6,
        CommandDown = 1 << 7,
        NumLockOn = 1 << 8,
        IsKeyPad = 1 << 9,
        IsLeft = 1 << 10,
        IsRight = 1 << 11,
        AltGrDown = 1 << 12,
    }

    public enum KeyType
    {
        RawKeyDown,
        KeyDown,
        KeyUp,
        Char,
    }

    public enum CefJsDialogType
    {
        Alert,
        Confirm,
        Prompt,
    }

    public enum CefFocusSource
    {
        FocusSourceNavigation,
        FocusSourceSystem,
    }

    public enum CefMenuCommand
    {
        NotFound = -1,
        Back = 100,
        Forward = 101,
        Reload = 102,
        Cut = 110,
        Copy = 111,
        Paste = 112,
        SelectAll = 115,
        SpellCheckNoSuggestions = 205,
    }

    public enum PaintElementType
    {
        View,
        Popup,
    }

    public enum WindowOpenDisposition
    {
        Unknown,
        CurrentTab,
        SingletonTab,
        NewForegroundTab,
        NewBackgroundTab,
        NewPopup,
        NewWindow,
    }

    public interface IFrame : IDisposable
    {
        bool IsValid { get; }

        bool IsMain { get; }

        string Url { get; }
    }

    public interface IRequestContext
    {
        bool SetPreference(string name, object value, out string error);
    }

    public interface IBrowserHost
    {
        IRequestContext RequestContext { get; }

        IntPtr GetWindowHandle();

        /// <summary>Asks for the view to be painted again.</summary>
        void Invalidate(PaintElementType type);
    }

    public interface IBrowser
    {
        int Identifier { get; }

        bool IsPopup { get; }

        bool IsLoading { get; }

        bool HasDocument { get; }

        IFrame MainFrame { get; }

        IBrowserHost GetHost();
    }

    public interface IRequest
    {
        string Url { get; }

        /// <summary>How the navigation was started (a clicked link, an address typed or set ...).</summary>
        TransitionType TransitionType { get; }
    }

    /// <summary>The ways a navigation starts.</summary>
    public enum TransitionType : uint
    {
        LinkClicked = 0,
        Explicit = 1,
        AutoSubframe = 3,
        ManualSubframe = 4,
        FormSubmit = 7,
        Reload = 8
    }

    public interface IPopupFeatures
    {
    }

    public interface IWindowInfo
    {
    }

    public interface IBrowserSettings
    {
    }

    public class BrowserSettings : IBrowserSettings
    {
        public int WindowlessFrameRate { get; set; }
    }

    /// <summary>Options of an object bound into pages' script.</summary>
    public class BindingOptions
    {
    }

    public enum LogSeverity
    {
        Default,
        Verbose,
        Info,
        Warning,
        Error,
        Fatal,
        Disable = 99,
    }

    public class ConsoleMessageEventArgs : EventArgs
    {
        public ConsoleMessageEventArgs(IBrowser browser, LogSeverity level, string message, string source, int line)
        {
            Browser = browser;
            Level = level;
            Message = message;
            Source = source;
            Line = line;
        }

        public IBrowser Browser { get; }

        public LogSeverity Level { get; }

        public string Message { get; }

        public string Source { get; }

        public int Line { get; }
    }

    public interface IContextMenuParams
    {
    }

    public interface IMenuModel
    {
        string GetLabel(CefMenuCommand commandId);

        /// <summary>-1 when the menu has no item of the command.</summary>
        int GetIndexOf(CefMenuCommand commandId);

        bool IsEnabled(CefMenuCommand commandId);

        bool IsVisible(CefMenuCommand commandId);
    }

    public interface IRunContextMenuCallback
    {
        void Continue(CefMenuCommand commandId, CefEventFlags eventFlags);

        void Cancel();
    }

    public interface IJsDialogCallback
    {
        void Continue(bool success, string userInput);

        void Continue(bool success);
    }

    public interface IWebBrowser : IDisposable
    {
        string Address { get; }

        bool IsBrowserInitialized { get; }

        bool CanExecuteJavascriptInMainFrame { get; }

        IBrowser GetBrowser();

        JavascriptBinding.JavascriptObjectRepository JavascriptObjectRepository { get; }

        void Load(string url);

        Task<JavascriptResponse> EvaluateScriptAsync(string script, TimeSpan? timeout = null, bool useImmediatelyInvokedFuncExpression = false);
    }

    public interface ILifeSpanHandler
    {
        bool OnBeforePopup(IWebBrowser browserControl, IBrowser browser, IFrame frame, string targetUrl, string targetFrameName,
            WindowOpenDisposition targetDisposition, bool userGesture, IPopupFeatures popupFeatures, IWindowInfo windowInfo,
            IBrowserSettings browserSettings, ref bool noJavascriptAccess, out IWebBrowser newBrowser);

        void OnAfterCreated(IWebBrowser browserControl, IBrowser browser);

        bool DoClose(IWebBrowser browserControl, IBrowser browser);

        void OnBeforeClose(IWebBrowser browserControl, IBrowser browser);
    }

    public interface IKeyboardHandler
    {
        bool OnPreKeyEvent(IWebBrowser browserControl, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode,
            CefEventFlags modifiers, bool isSystemKey, ref bool isKeyboardShortcut);

        bool OnKeyEvent(IWebBrowser browserControl, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode,
            CefEventFlags modifiers, bool isSystemKey);
    }

    public interface IFocusHandler
    {
        void OnGotFocus(IWebBrowser chromiumWebBrowser, IBrowser browser);

        bool OnSetFocus(IWebBrowser chromiumWebBrowser, IBrowser browser, CefFocusSource source);

        void OnTakeFocus(IWebBrowser chromiumWebBrowser, IBrowser browser, bool next);
    }

    public interface IContextMenuHandler
    {
        void OnBeforeContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model);

        bool OnContextMenuCommand(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters,
            CefMenuCommand commandId, CefEventFlags eventFlags);

        void OnContextMenuDismissed(IWebBrowser browserControl, IBrowser browser, IFrame frame);

        bool RunContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model,
            IRunContextMenuCallback callback);
    }

    public interface IJsDialogHandler
    {
        bool OnJSDialog(IWebBrowser browserControl, IBrowser browser, string originUrl, CefJsDialogType dialogType, string messageText,
            string defaultPromptText, IJsDialogCallback callback, ref bool suppressMessage);

        bool OnBeforeUnloadDialog(IWebBrowser chromiumWebBrowser, IBrowser browser, string messageText, bool isReload, IJsDialogCallback callback);

        void OnResetDialogState(IWebBrowser browserControl, IBrowser browser);

        void OnDialogClosed(IWebBrowser browserControl, IBrowser browser);
    }

    public interface IRequestHandler
    {
        bool OnBeforeBrowse(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, bool userGesture, bool isRedirect);

        void OnRenderProcessTerminated(IWebBrowser chromiumWebBrowser, IBrowser browser, CefTerminationStatus status, int errorCode, string errorMessage);
    }

    /// <summary>The result of running a script: never a success here, as nothing runs.</summary>
    public class JavascriptResponse
    {
        public bool Success { get; set; }

        public string Message { get; set; }

        public object Result { get; set; }
    }

    /// <summary>The outcome of a load: Success is false, as no page is really loaded.</summary>
    public class LoadUrlAsyncResponse
    {
        public LoadUrlAsyncResponse(bool success)
        {
            Success = success;
        }

        public bool Success { get; }
    }

    public class LoadingStateChangedEventArgs : EventArgs
    {
        public LoadingStateChangedEventArgs(IBrowser browser, bool canGoBack, bool canGoForward, bool isLoading)
        {
            Browser = browser;
            CanGoBack = canGoBack;
            CanGoForward = canGoForward;
            IsLoading = isLoading;
        }

        public IBrowser Browser { get; }

        public bool CanGoBack { get; }

        public bool CanGoForward { get; }

        public bool IsLoading { get; }
    }

    /// <summary>Process-wide state of the browser engine; there is none to start here.</summary>
    public static class Cef
    {
        /// <summary>Null: the engine was never initialized (and cannot be).</summary>
        public static bool? IsInitialized => null;

        public static bool IsShutdown => false;

        /// <summary>The versions of the engine's parts: there is no engine, so each is empty.</summary>
        public static string ChromiumVersion => string.Empty;

        public static string CefVersion => string.Empty;

        public static string CefSharpVersion => string.Empty;

        /// <summary>
        /// Runs tasks on the engine's UI thread; with no engine they run on the thread pool.
        /// </summary>
        public static System.Threading.Tasks.TaskFactory UIThreadTaskFactory { get; } = new System.Threading.Tasks.TaskFactory();
    }

    namespace Handler
    {
        /// <summary>A request handler that lets every navigation through and ignores renderer exits.</summary>
        public class RequestHandler : IRequestHandler
        {
            bool IRequestHandler.OnBeforeBrowse(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, bool userGesture, bool isRedirect)
                => OnBeforeBrowse(chromiumWebBrowser, browser, frame, request, userGesture, isRedirect);

            void IRequestHandler.OnRenderProcessTerminated(IWebBrowser chromiumWebBrowser, IBrowser browser, CefTerminationStatus status, int errorCode, string errorMessage)
                => OnRenderProcessTerminated(chromiumWebBrowser, browser, status, errorCode, errorMessage);

            protected virtual bool OnBeforeBrowse(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, bool userGesture, bool isRedirect)
                => false;

            protected virtual void OnRenderProcessTerminated(IWebBrowser chromiumWebBrowser, IBrowser browser, CefTerminationStatus status, int errorCode, string errorMessage)
            {
            }

            /// <summary>Credentials for a server or proxy that asks for them: none by default (the request is refused).</summary>
            protected virtual bool GetAuthCredentials(IWebBrowser chromiumWebBrowser, IBrowser browser, string originUrl, bool isProxy, string host, int port, string realm, string scheme, IAuthCallback callback)
                => false;
        }

        /// <summary>A keyboard handler that leaves every key to the browser.</summary>
        public class KeyboardHandler : IKeyboardHandler
        {
            bool IKeyboardHandler.OnPreKeyEvent(IWebBrowser chromiumWebBrowser, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode,
                CefEventFlags modifiers, bool isSystemKey, ref bool isKeyboardShortcut)
                => OnPreKeyEvent(chromiumWebBrowser, browser, type, windowsKeyCode, nativeKeyCode, modifiers, isSystemKey, ref isKeyboardShortcut);

            bool IKeyboardHandler.OnKeyEvent(IWebBrowser chromiumWebBrowser, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode,
                CefEventFlags modifiers, bool isSystemKey)
                => OnKeyEvent(chromiumWebBrowser, browser, type, windowsKeyCode, nativeKeyCode, modifiers, isSystemKey);

            protected virtual bool OnPreKeyEvent(IWebBrowser chromiumWebBrowser, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode,
                CefEventFlags modifiers, bool isSystemKey, ref bool isKeyboardShortcut)
                => false;

            protected virtual bool OnKeyEvent(IWebBrowser chromiumWebBrowser, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode,
                CefEventFlags modifiers, bool isSystemKey)
                => false;
        }
    }

    namespace WinForms.Internals
    {
        /// <summary>A focus handler that lets the browser take the focus.</summary>
        public class DefaultFocusHandler : IFocusHandler
        {
            public virtual void OnGotFocus(IWebBrowser chromiumWebBrowser, IBrowser browser)
            {
            }

            public virtual bool OnSetFocus(IWebBrowser chromiumWebBrowser, IBrowser browser, CefFocusSource source) => false;

            public virtual void OnTakeFocus(IWebBrowser chromiumWebBrowser, IBrowser browser, bool next)
            {
            }
        }
    }

    namespace JavascriptBinding
    {
        public interface IJavascriptNameConverter
        {
            string ConvertToJavascript(string name);
        }

        /// <summary>Names members for script in camel case: the first letter in lower case.</summary>
        public class CamelCaseJavascriptNameConverter : IJavascriptNameConverter
        {
            public string ConvertToJavascript(string name)
                => string.IsNullOrEmpty(name) ? name : char.ToLowerInvariant(name[0]) + name.Substring(1);
        }

        public class JavascriptBindingEventArgs : EventArgs
        {
            public JavascriptBindingEventArgs(string objectName)
            {
                ObjectName = objectName;
            }

            public string ObjectName { get; }
        }

        public class JavascriptBindingSettings
        {
            public bool LegacyBindingEnabled { get; set; }
        }

        /// <summary>The objects bound into pages' script; kept, though no page will call them.</summary>
        public class JavascriptObjectRepository
        {
            private readonly Dictionary<string, object> objects = new Dictionary<string, object>();

            public JavascriptBindingSettings Settings { get; } = new JavascriptBindingSettings();

            public IJavascriptNameConverter NameConverter { get; set; }

            /// <summary>Raised when a page's script binds an object; no page runs script here.</summary>
            public event EventHandler<JavascriptBindingEventArgs> ObjectBoundInJavascript;

            public void Register(string name, object objectToBind, bool isAsync = false)
            {
                objects[name] = objectToBind;
            }

            public void Register(string name, object objectToBind, BindingOptions options)
            {
                objects[name] = objectToBind;
            }

            public bool IsBound(string name) => objects.ContainsKey(name);
        }
    }

    /// <summary>The browser state both stand-in controls share: an empty page that never loads.</summary>
    internal sealed class EmptyBrowser : IBrowser, IBrowserHost, IRequestContext
    {
        private static int nextIdentifier;
        private readonly Dictionary<string, object> preferences = new Dictionary<string, object>();

        public EmptyBrowser(Func<string> address)
        {
            Identifier = System.Threading.Interlocked.Increment(ref nextIdentifier);
            MainFrame = new EmptyFrame(address);
        }

        public int Identifier { get; }

        public bool IsPopup => false;

        public bool IsLoading => false;

        public bool HasDocument => false;

        public IFrame MainFrame { get; }

        public IBrowserHost GetHost() => this;

        public IRequestContext RequestContext => this;

        /// <summary>No window: the browser is not shown anywhere.</summary>
        public IntPtr GetWindowHandle() => IntPtr.Zero;

        /// <summary>Nothing is painted, so there is nothing to paint again.</summary>
        public void Invalidate(PaintElementType type)
        {
        }

        public bool SetPreference(string name, object value, out string error)
        {
            preferences[name] = value;
            error = string.Empty;
            return true;
        }

        private sealed class EmptyFrame : IFrame
        {
            private readonly Func<string> address;

            public EmptyFrame(Func<string> address)
            {
                this.address = address;
            }

            public bool IsValid => false;

            public bool IsMain => true;

            public string Url => address();

            public void Dispose()
            {
            }
        }
    }

    /// <summary>Script calls on any browser: none runs, so every response is a failure.</summary>
    public static class WebBrowserExtensions
    {
        public static IFrame GetMainFrame(this IWebBrowser browser) => browser.GetBrowser()?.MainFrame;

        public static IBrowserHost GetBrowserHost(this IWebBrowser browser) => browser.GetBrowser()?.GetHost();

        public static Task<JavascriptResponse> EvaluateScriptAsync(this IWebBrowser browser, string methodName, params object[] args)
            => Task.FromResult(new JavascriptResponse { Success = false, Message = "No browser engine." });

        public static void ExecuteScriptAsync(this IWebBrowser browser, string script)
        {
        }

        /// <summary>Loads the HTML as a data address (base64 when asked to encode it).</summary>
        public static void LoadHtml(this IWebBrowser browser, string html, bool encode = false)
        {
            var data = encode
                ? "base64," + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(html ?? string.Empty))
                : "," + Uri.EscapeDataString(html ?? string.Empty);
            browser.Load("data:text/html;charset=utf-8" + (encode ? ";" : string.Empty) + data);
        }

        public static void ExecuteScriptAsync(this IWebBrowser browser, string methodName, params object[] args)
        {
        }

        public static DevTools.DevToolsClient GetDevToolsClient(this IWebBrowser browser) => new DevTools.DevToolsClient();

        /// <summary>The page's clipboard commands: the empty page has no selection, so they do nothing.</summary>
        public static void Copy(this IWebBrowser browser)
        {
        }

        public static void Cut(this IWebBrowser browser)
        {
        }

        public static void Paste(this IWebBrowser browser)
        {
        }

        public static void SelectAll(this IWebBrowser browser)
        {
        }
    }

    namespace DevTools
    {
        public class DevToolsClientException : Exception
        {
            public DevToolsClientException(string message)
                : base(message)
            {
            }
        }

        /// <summary>The developer tools protocol of a browser; there is no browser engine to answer it.</summary>
        public class DevToolsClient : IDisposable
        {
            public Page.PageClient Page { get; } = new Page.PageClient();

            public void Dispose()
            {
            }
        }

        namespace Page
        {
            public enum CaptureScreenshotFormat
            {
                Jpeg,
                Png,
                Webp,
            }

            public class CaptureScreenshotResponse
            {
                public byte[] Data { get; set; }
            }

            public class PageClient
            {
                /// <summary>Fails: no engine renders the page.</summary>
                public Task<CaptureScreenshotResponse> CaptureScreenshotAsync(CaptureScreenshotFormat? format = null, int? quality = null,
                    object clip = null, bool? fromSurface = null, bool? captureBeyondViewport = null, bool? optimizeForSpeed = null)
                    => Task.FromException<CaptureScreenshotResponse>(new DevToolsClientException("No browser engine."));
            }
        }
    }

    namespace WinForms
    {
        /// <summary>The browser control: an empty control that records the address it is given.</summary>
        public class ChromiumWebBrowser : Control, IWebBrowser
        {
            private readonly EmptyBrowser browser;

            public ChromiumWebBrowser(string address)
            {
                Address = address;
                browser = new EmptyBrowser(() => Address);
            }

            public string Address { get; private set; }

            public bool IsBrowserInitialized { get; private set; }

            public bool CanExecuteJavascriptInMainFrame => false;

            public IContextMenuHandler MenuHandler { get; set; }

            public ILifeSpanHandler LifeSpanHandler { get; set; }

            public IJsDialogHandler JsDialogHandler { get; set; }

            public IRequestHandler RequestHandler { get; set; }

            public IKeyboardHandler KeyboardHandler { get; set; }

            public IFocusHandler FocusHandler { get; set; }

            public JavascriptBinding.JavascriptObjectRepository JavascriptObjectRepository { get; } = new JavascriptBinding.JavascriptObjectRepository();

            public event EventHandler IsBrowserInitializedChanged;

            public event EventHandler<LoadingStateChangedEventArgs> LoadingStateChanged;

            public IBrowser GetBrowser() => browser;

            /// <summary>Records the address; the empty page is at once "loaded".</summary>
            public void Load(string url)
            {
                Address = url;
                LoadingStateChanged?.Invoke(this, new LoadingStateChangedEventArgs(browser, false, false, false));
            }

            /// <summary>Loads the address; the (empty) page is loaded at once, and no engine reports success.</summary>
            public Task<LoadUrlAsyncResponse> LoadUrlAsync(string url)
            {
                Load(url);
                return Task.FromResult(new LoadUrlAsyncResponse(false));
            }

            public Task<JavascriptResponse> EvaluateScriptAsync(string script, TimeSpan? timeout = null, bool useImmediatelyInvokedFuncExpression = false)
                => Task.FromResult(new JavascriptResponse { Success = false, Message = "No browser engine." });

            protected override void OnHandleCreated(EventArgs e)
            {
                base.OnHandleCreated(e);
                IsBrowserInitialized = true;
                IsBrowserInitializedChanged?.Invoke(this, EventArgs.Empty);
            }

            /// <summary>Docks developer tools into the control; there are none, so no control is returned.</summary>
            public Control ShowDevToolsDocked(Control parentControl) => null;
        }

        namespace Handler
        {
            /// <summary>Builds a life span handler; the built one allows every popup and close.</summary>
            public class LifeSpanHandler : ILifeSpanHandler
            {
                public static LifeSpanHandler Create(object popupCreated = null) => new LifeSpanHandler();

                public ILifeSpanHandler Build() => this;

                public bool OnBeforePopup(IWebBrowser browserControl, IBrowser browser, IFrame frame, string targetUrl, string targetFrameName,
                    WindowOpenDisposition targetDisposition, bool userGesture, IPopupFeatures popupFeatures, IWindowInfo windowInfo,
                    IBrowserSettings browserSettings, ref bool noJavascriptAccess, out IWebBrowser newBrowser)
                {
                    newBrowser = null;
                    return false;
                }

                public void OnAfterCreated(IWebBrowser browserControl, IBrowser browser)
                {
                }

                public bool DoClose(IWebBrowser browserControl, IBrowser browser) => false;

                public void OnBeforeClose(IWebBrowser browserControl, IBrowser browser)
                {
                }
            }
        }
    }

    namespace OffScreen
    {
        /// <summary>The windowless browser: records the address; the empty page is at once "loaded".</summary>
        public class ChromiumWebBrowser : IWebBrowser
        {
            private readonly EmptyBrowser browser;

            public ChromiumWebBrowser(string address = "", bool automaticallyCreateBrowser = true)
            {
                Address = address;
                browser = new EmptyBrowser(() => Address);
                IsBrowserInitialized = automaticallyCreateBrowser;
            }

            public ChromiumWebBrowser(string address, IBrowserSettings browserSettings, IRequestContext requestContext = null, bool automaticallyCreateBrowser = true)
                : this(address, automaticallyCreateBrowser)
            {
            }

            /// <summary>The size of the view the page is laid out in.</summary>
            public System.Drawing.Size Size { get; set; }

            public string Address { get; private set; }

            public bool IsBrowserInitialized { get; private set; }

            public bool IsDisposed { get; private set; }

            public bool CanExecuteJavascriptInMainFrame => false;

            public IRequestHandler RequestHandler { get; set; }

            public JavascriptBinding.JavascriptObjectRepository JavascriptObjectRepository { get; } = new JavascriptBinding.JavascriptObjectRepository();

            public event EventHandler<LoadingStateChangedEventArgs> LoadingStateChanged;

            public event EventHandler BrowserInitialized;

            /// <summary>Messages of the page's script console; no script runs here.</summary>
            public event EventHandler<ConsoleMessageEventArgs> ConsoleMessage;

            public IBrowser GetBrowser() => browser;

            public IBrowserHost GetBrowserHost() => browser.GetHost();

            /// <summary>Creates the (empty) browser, if it is not yet created.</summary>
            public void CreateBrowser()
            {
                if (IsBrowserInitialized)
                    return;
                IsBrowserInitialized = true;
                BrowserInitialized?.Invoke(this, EventArgs.Empty);
            }

            public void Load(string url)
            {
                Address = url;
                LoadingStateChanged?.Invoke(this, new LoadingStateChangedEventArgs(browser, false, false, false));
            }

            public Task<JavascriptResponse> EvaluateScriptAsync(string script, TimeSpan? timeout = null, bool useImmediatelyInvokedFuncExpression = false)
                => Task.FromResult(new JavascriptResponse { Success = false, Message = "No browser engine." });

            /// <summary>Loads the address and completes once the (empty) page is loaded.</summary>
            public Task<LoadUrlAsyncResponse> LoadUrlAsync(string url)
            {
                Load(url);
                return Task.FromResult(new LoadUrlAsyncResponse(false));
            }

            /// <summary>The last painted frame; nothing is painted here, so there is none.</summary>
            public System.Drawing.Bitmap ScreenshotOrNull() => null;

            public void Dispose()
            {
                IsDisposed = true;
            }
        }
    }
}
