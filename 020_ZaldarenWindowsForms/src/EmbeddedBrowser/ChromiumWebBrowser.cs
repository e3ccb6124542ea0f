using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.Resources;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Threading;
using Zaldaren.Windows.Forms.Forms;
using CefSharp;
using CefSharp.JavascriptBinding;
using CefSharp.WinForms;
using CefSharp.WinForms.Handler;
using CefSharp.WinForms.Internals;
using Microsoft.VisualStudio.Threading;
using InteropMessages = Zaldaren.Runtime.InteropServices.Messages;

namespace Zaldaren.Windows.Forms.EmbeddedBrowser
{
    /// <summary>
    /// Custom WinForms ChromiumWebBrowser
    /// </summary>
    public sealed class ChromiumWebBrowser : CefSharp.WinForms.ChromiumWebBrowser, IWebBrowserControl, IDisposable, IJavaScriptHost, IAiChatBrowserEvents
    {
        private const string DevToolsUriPrefix = "devtools://";
        private readonly CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
        private Form devToolsForm;

        /// <summary>
        /// Raised when the user requests the chat with the Alt+C key binding.
        /// </summary>
        public event EventHandler ChatRequested;

        /// <summary>
        /// Emits true each time a load finishes with a document; DistinctUntilChanged drops
        /// repeats, and false appears only if the event stream completes without a match.
        /// </summary>
        public IObservable<bool> PageLoaded { get; }

        public bool IsDevToolsOpen { get; private set; }

        public ChromiumWebBrowser(bool suppressPopups = false) : this(KeyboardHandlingOptions.Default, null, suppressPopups)
        {
        }

        public ChromiumWebBrowser(
            KeyboardHandlingOptions keyboardHandlingOptions,
            IContextMenuHandler contextMenuHandler = null,
            bool suppressPopups = false,
            string browserContext = null) : base(string.Empty)
        {
            // Cef.IsInitialized is nullable; when it has no value yet the check is skipped and
            // construction goes on, so only an explicit false throws.
            if (CefSharp.Cef.IsInitialized.HasValue == true)
            {
                if (!CefSharp.Cef.IsInitialized.Value)
                {
                    throw new InvalidOperationException("You must call InitializeCef() before creating a ChromiumWebBrowser");
                }
            }

            // When no context menu handler is given, context menus are turned off for this
            // browser.
            MenuHandler = contextMenuHandler ?? new DisabledContextMenuHandler();
            LifeSpanHandler = new NoCloseLifeSpanHandler(suppressPopups);
            // Legacy binding must be on before any page loads so objects registered through
            // RegisterJsObject are visible to scripts without an explicit bind call.
            JavascriptObjectRepository.Settings.LegacyBindingEnabled = true;
            JsDialogHandler = new MessageBoxExDialogHandler();
            RequestHandler = new ChromiumRendererTelemetryHandler(browserContext ?? nameof(ChromiumWebBrowser));

            // A null options object, or one with handling off, leaves CefSharp's default keyboard
            // and focus handlers in place.
            if (keyboardHandlingOptions?.EnableKeyboardHandling == true)
            {
                KeyboardHandler = new ControlKeysHandler(keyboardHandlingOptions.KeyBindings?.ToList() ?? new List<BrowserKeyBinding>(), this);
                FocusHandler = new PermissiveFocusHandler();
            }

            // The control is built with an empty address, so the first load only happens once the
            // native browser exists; a load issued earlier would have no browser to go to.
            IsBrowserInitializedChanged += (sender, args) =>
            {
                if (IsBrowserInitialized)
                {
                    // Either issue the load here or use one of the overloads that accepts it
                    Load(Address);
                }
            };

            // Create observable for page loaded state
            PageLoaded = Observable
                .FromEventPattern<LoadingStateChangedEventArgs>(
                    handler => LoadingStateChanged += handler,
                    handler => LoadingStateChanged -= handler)
                .Where(pattern =>
                {
                    // The CEF browser behind the event args can already be torn down while events
                    // are still arriving, so a disposed browser counts as not loaded instead of
                    // faulting the stream.
                    try
                    {
                        return !Disposing && !IsDisposed &&
                               !pattern.EventArgs.Browser.IsLoading &&
                               pattern.EventArgs.Browser.HasDocument;
                    }
                    catch (ObjectDisposedException)
                    {
                        return false;
                    }
                })
                .Select(pattern => true)
                .DefaultIfEmpty(false)
                .DistinctUntilChanged()
                .ObserveOn(new SynchronizationContext());
        }

        /// <summary>
        /// Closes the development tools.
        /// </summary>
        public void CloseDevTools()
        {
            devToolsForm?.Close();
        }

        /// <summary>
        /// Opens DevTools docked in a separate form covering the lower half of the main form; a
        /// second call while it is open does nothing.
        /// </summary>
        public void ShowDevTools()
        {
            if (IsDevToolsOpen)
            {
                return;
            }
            // Example: main bounds at (0,0) sized 1200x800 give a 1200x400 window placed at
            // (0,400).
            Rectangle bounds = MainFormBase.Current.Bounds;
            Rectangle devToolRect = new Rectangle(
                bounds.Location.X, 
                bounds.Location.Y + bounds.Size.Height / 2, 
                bounds.Size.Width, 
                bounds.Size.Height / 2);

            devToolsForm = new Form
            {
                Width = devToolRect.Width,
                Height = devToolRect.Height,
                StartPosition = FormStartPosition.Manual,
                Location = new Point(devToolRect.X, devToolRect.Y),
                ShowInTaskbar = false,
                Text = "DevTools",
                Icon = ZaldarenApplication.AppIcon,
                KeyPreview = true,
            };
            // Clearing the flag on close lets a later ShowDevTools open a fresh window.
            devToolsForm.Closed += (a, b) => IsDevToolsOpen = false;

            // The current handlers are kept so they can be restored once DevTools goes away.
            var ogLifeSpanHandler = LifeSpanHandler;
            var ogRequestHandler = RequestHandler;

            // While DevTools is shown this browser uses a plain life span handler and a request
            // handler that cancels every navigation.
            LifeSpanHandler = CefSharp.WinForms.Handler.LifeSpanHandler.Create(null).Build();
            RequestHandler = new CustomRequestHandler();

            Control devTools = this.ShowDevToolsDocked(devToolsForm);
            // When no DevTools control is created, the handlers are put back straight away and
            // IsDevToolsOpen stays false.
            if (devTools is null)
            {
                ResetState();
                return;
            }

            // Disposing the DevTools control restores the handlers that were swapped out above.
            devTools.Disposed += (_, _) => ResetState();
            Disposed += (_, _) =>
            {
                // Properly close the devToolsForm, there is currently a bug in CefSharp & how it handles
                // disposing of a WinForm containing CefSharp when DevTools are opened.
                devToolsForm.Close();
                IsDevToolsOpen = false;
            };

            IsDevToolsOpen = true;
            devToolsForm.Show(ZaldarenApplication.MainForm);

            void ResetState()
            {
                LifeSpanHandler = ogLifeSpanHandler;
                RequestHandler = ogRequestHandler;
            }
        }

        /// <summary>
        /// The token is cancelled before base disposal so that pending script calls stop waiting on
        /// a browser that is going away.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Hide();
                cancellationTokenSource.Cancel();
                cancellationTokenSource.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// A synchronous method to run a script.
        /// </summary>
        /// <param name="script">Javascript to evaluate in the renderer, must any strings replace ' with \'</param>
        public void ExecuteScript(string script)
        {
            // After disposal starts, script calls are silently dropped.
            if (cancellationTokenSource.IsCancellationRequested)
            {
                return;
            }

            // Fire-and-forget: any failure or a result is not reported to the caller, and
            // cancellation exceptions are swallowed inside.
            EvaluateWithCancellationAsync(() => JavaScriptEvaluationHelper.EvaluateFunctionAsync(this, script)).Forget();
        }

        /// <summary>
        /// A synchronous method to run a script with dynamic arguments.
        /// </summary>
        public void ExecuteFunction(string methodName, params object[] args)
        {
            if (cancellationTokenSource.IsCancellationRequested)
            {
                return;
            }

            EvaluateWithCancellationAsync(() => JavaScriptEvaluationHelper.EvaluateFunctionAsync(this, methodName, args)).Forget();
        }

        /// <summary>
        /// Evaluates a JavaScript function with parameters in the main window, without being able to view the result.
        /// </summary>
        /// <param name="methodName">Javascript to evaluate in the renderer can be a single method or something longer running ie: function foo() {}; setTimeout(function(){foo()}, 100); return 'foo scheduled';</param>
        /// <param name="args">Words the Method should accept</param>
        public async Task EvaluateFunctionAsync(string methodName, params object[] args)
        {
            if (cancellationTokenSource.IsCancellationRequested)
            {
                return;
            }

            try
            {
                // GetTokenOrThrow can throw once the source is disposed; both that and
                // cancellation finish the call quietly.
                await JavaScriptEvaluationHelper.EvaluateFunctionAsync(this, methodName, args)
                    .WithCancellation(cancellationTokenSource.GetTokenOrThrow()).ConfigureAwait(continueOnCapturedContext: true);
            }
            catch (OperationCanceledException)
            {
                // eat it
            }
            catch (CancellationTokenDisposedException)
            {
                // eat it
            }
        }

        /// <summary>
        /// Evaluates a JavaScript function with parameters in the main window, with the ability to view the result.
        /// </summary>
        /// <param name="methodName">Javascript to evaluate in the renderer, must any strings replace ' with \'</param>
        /// <param name="args">Words the Method should receive</param>
        public async Task<T> EvaluateFunctionAsync<T>(string methodName, params object[] args)
        {
            // A cancelled or disposing browser returns default(T) rather than throwing.
            if (cancellationTokenSource.IsCancellationRequested)
            {
                return default;
            }

            try
            {
                // Uses Token directly, so a call that races with disposal of the source can throw
                // ObjectDisposedException, which is not caught here.
                return await JavaScriptEvaluationHelper.EvaluateFunctionAsync<T>(this, methodName, args)
                    .WithCancellation(cancellationTokenSource.Token).ConfigureAwait(continueOnCapturedContext: true);
            }
            catch (OperationCanceledException)
            {
                return default;
            }
        }

        private async Task EvaluateWithCancellationAsync(Func<Task> evaluationTask)
        {
            try
            {
                await evaluationTask().WithCancellation(cancellationTokenSource.GetTokenOrThrow()).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                // eat it
            }
            catch (CancellationTokenDisposedException)
            {
                // eat it
            }
        }

        /// <summary>
        /// Disable CamelCase JavaScript binding names. Working around deprecation in CefSharp 66.0.0.
        /// </summary>
        public void DisableCamelCaseJavaScriptNames()
        {
            JavascriptObjectRepository.NameConverter = null;
        }

        /// <summary>
        /// Registers a Javascript object in this specific browser instance.
        /// NOTE: The default is not to use Camel Case for property and method names
        /// this differs from CEF which defaults to using Camel Case, to revert
        /// to the old CEF behaviour call DisableCamelCaseJavaScriptNames().
        /// </summary>
        /// <param name="name">The name of the object. (e.g. "foo", if you want the object to be accessible as window.foo).</param>
        /// <param name="objectToBind">The object to be made accessible to Javascript.</param>
        /// <param name="async">Use an asynchronous call, disable to call a method syncronously</param>
        public void RegisterJsObject(string name, object objectToBind, bool async = false)
        {
            JavascriptObjectRepository.Register(name, objectToBind, async);
        }

        /// <summary>
        /// Set spellcheck preferences.
        /// </summary>
        /// <param name="enableSpellchecking">Whether to enable spell checking</param>
        /// <param name="language">Language. Replaces both dictionary and spellcheck.dictionary.</param>
        /// <param name="dictionaries">Dictionary array. Replaces spellcheck.dictionaries.</param>
        public void SetSpellCheckPreferences(bool enableSpellchecking, string language, List<object> dictionaries)
        {
            // Each SetPreference result is written into errorMessage and overwritten by the next
            // call, so failures are not reported.
            var requestContext = GetBrowser().GetHost().RequestContext;
            string errorMessage;
            requestContext.SetPreference("browser.enable_spellchecking", enableSpellchecking, out errorMessage);
            // With spell checking off, the dictionary preferences keep their previous values.
            if (enableSpellchecking)
            {
                requestContext.SetPreference("browser.dictionary", language, out errorMessage);
                requestContext.SetPreference("spellcheck.dictionaries", dictionaries, out errorMessage);
                requestContext.SetPreference("spellcheck.dictionary", language, out errorMessage);
            }
        }

        /// <summary>
        /// Forces creation of the window handle so the browser can start before the control is
        /// shown; repeated calls are no-ops.
        /// </summary>
        public void Initialize()
        {
            if (IsHandleCreated)
            {
                return;
            }

            CreateHandle();
        }

        /// <summary>
        /// Manually call <see cref="M:System.Windows.Forms.Control.OnKeyUp(System.Windows.Forms.KeyEventArgs)" />.
        /// </summary>
        /// <param name="keyData">A <see cref="T:System.Windows.Forms.Keys" /> value</param>
        private void NotifyKeyUp(Keys keyData)
        {
            OnKeyUp(new KeyEventArgs(keyData));
        }

        #region IWebBrowserControl
        Point IWebBrowserControl.Location
        {
            get => this.Location;
            set => this.Location = value;
        }

        Size IWebBrowserControl.Size
        {
            get => this.Size;
            set => this.Size = value;
        }

        int IWebBrowserControl.Width
        {
            get => this.Width;
            set => this.Width = value;
        }

        int IWebBrowserControl.Height
        {
            get => this.Height;
            set => this.Height = value;
        }

        bool IWebBrowserControl.IsBrowserInitialized => this.IsBrowserInitialized;
        void IWebBrowserControl.BringToFront()
        {
            this.BringToFront();
        }
        #endregion
        public sealed class NoCloseLifeSpanHandler : ILifeSpanHandler
        {
            private readonly bool suppressPopups;

            public NoCloseLifeSpanHandler(bool suppressPopups = false)
            {
                this.suppressPopups = suppressPopups;
            }

            /// <summary>
            /// Returning true cancels the popup; with suppression off, CEF creates the popup with
            /// default handling.
            /// </summary>
            public bool OnBeforePopup(IWebBrowser browserControl, IBrowser browser, IFrame frame, string targetUrl, string targetFrameName, WindowOpenDisposition targetDisposition, bool userGesture, IPopupFeatures popupFeatures, IWindowInfo windowInfo, IBrowserSettings browserSettings, ref bool noJavaScriptAccess, out IWebBrowser newBrowser)
            {
                newBrowser = null;
                return suppressPopups;
            }

            public void OnAfterCreated(IWebBrowser browserControl, IBrowser browser)
            {

            }

            /// <summary>
            /// Returning false lets CEF close the window normally; for a DevTools page it returns
            /// false, so closing goes ahead as usual.
            /// </summary>
            public bool DoClose(IWebBrowser browserControl, IBrowser browser)
            {
                return !browser.MainFrame.Url.StartsWith(DevToolsUriPrefix, StringComparison.Ordinal);
            }

            public void OnBeforeClose(IWebBrowser browserControl, IBrowser browser)
            {
            }
        }

        /// <summary>
        /// Focus handler that remove the restriction the applies when the
        /// <see cref="ChromiumWebBrowser"/> should have the focus.
        /// Override restriction is required when the native control is being
        /// shown and the browser is being hidden (e.g. DevTools).
        /// </summary>
        private sealed class PermissiveFocusHandler : DefaultFocusHandler
        {
            /// <summary>
            /// Returning false lets the browser take focus from any source, including the DevTools
            /// case described above.
            /// </summary>
            public override bool OnSetFocus(IWebBrowser chromiumWebBrowser, IBrowser browser, CefFocusSource source)
            {
                return false;
            }
        }

        private sealed class ControlKeysHandler : IKeyboardHandler
        {
            private readonly IWebBrowserControl webBrowser;
            private readonly Dictionary<int, List<BrowserKeyBinding>> keyBindings;

            public ControlKeysHandler(IList<BrowserKeyBinding> keyBindings, IWebBrowserControl webBrowser)
            {
                this.webBrowser = webBrowser;
                // Bindings are grouped by root key code so a key event looks up only the bindings
                // for that key; a null binding list would throw here.
                this.keyBindings = keyBindings
                    .GroupBy(binding => (int)binding.RootKey)
                    .ToDictionary(binding => binding.Key, binding => binding.ToList());
            }

            public bool OnPreKeyEvent(
                IWebBrowser browserControl,
                IBrowser browser,
                KeyType type,
                int windowsKeyCode,
                int nativeKeyCode,
                CefEventFlags modifiers,
                bool isSystemKey,
                ref bool isKeyboardShortcut)
            {
                var matchingKeyBinding = FindKeyBinding(windowsKeyCode, modifiers);

                if (!matchingKeyBinding.HasValue)
                {
                    // no key binding matching this event
                    return false;
                }

                // if user pressed F12, open DevTools instead of forwarding the event to the client's main form
                if (matchingKeyBinding.Value.RootKey == Keys.F12 && browserControl is ChromiumWebBrowser chromiumWebBrowser)
                {
                    // Key events arrive on a CEF thread, so opening DevTools is marshalled to the
                    // UI thread; returning true stops the page from seeing F12.
                    chromiumWebBrowser.Invoke(new Action(() => chromiumWebBrowser.ShowDevTools()));
                    return true;
                }

                var control = (Control)browserControl;
                var msgType = GetMessageType(type, isSystemKey);
                var messageProcessState = PreProcessControlState.MessageNotNeeded;

                // Alt+C raises ChatRequested asynchronously on the UI thread and is consumed
                // before reaching the page.
                if (matchingKeyBinding.Value.RootKey == Keys.C)
                {
                    if (matchingKeyBinding.Value.ModiferKeys.HasFlag(BrowserModifierKeys.Alt))
                    {
                        if (browserControl is ChromiumWebBrowser cwb)
                        {
                            control.BeginInvoke(new Action(() => cwb.ChatRequested?.Invoke(cwb, EventArgs.Empty)));
                            return true;
                        }
                    }
                }

                // Key up is replayed as OnKeyUp on the UI thread, yet the page still gets the
                // event.
                if (type == KeyType.KeyUp && browserControl is ChromiumWebBrowser keyUpBrowser)
                {
                    control.BeginInvoke(new Action(() => keyUpBrowser.NotifyKeyUp(matchingKeyBinding.Value.CalculatedKeys)));

                    // allow handled key up event to propagate to the client's main form
                    return false;
                }

                // Invoke waits for the UI thread, so the state checked below reflects whether the
                // form processed the key before the page receives it.
                control.Invoke(new Action(() =>
                {
                    var msg = new Message
                    {
                        HWnd = control.Handle,
                        Msg = (int)msgType,
                        WParam = new IntPtr((int)matchingKeyBinding.Value.CalculatedKeys),
                        LParam = new IntPtr(nativeKeyCode)
                    };

                    messageProcessState = control.PreProcessControlMessage(ref msg);
                }));

                return messageProcessState == PreProcessControlState.MessageProcessed;
            }

            private BrowserKeyBinding? FindKeyBinding(int windowsKeyCode, CefEventFlags modifiers)
            {
                if (!keyBindings.ContainsKey(windowsKeyCode))
                {
                    return null;
                }

                var bindingsForWindowsKey = keyBindings[windowsKeyCode];

                // Only Alt, Control and Shift take part in matching; flags such as caps lock or
                // mouse buttons are dropped. Matching is exact, so Ctrl+Shift+S does not hit a
                // Ctrl+S binding.
                var eventKeyModifiers = (CefEventFlags)(
                    ((modifiers & CefEventFlags.AltDown) == CefEventFlags.AltDown ? (int)CefEventFlags.AltDown : 0) |
                    ((modifiers & CefEventFlags.ControlDown) == CefEventFlags.ControlDown ? (int)CefEventFlags.ControlDown : 0) |
                    ((modifiers & CefEventFlags.ShiftDown) == CefEventFlags.ShiftDown ? (int)CefEventFlags.ShiftDown : 0)
                );

                // The first binding whose modifiers match exactly wins, in the order the bindings
                // were supplied.
                foreach (var binding in bindingsForWindowsKey)
                {
                    var bindingModifierKeys = (CefEventFlags)(
                        (binding.ModiferKeys.HasFlag(BrowserModifierKeys.Alt) ? (int)CefEventFlags.AltDown : 0) |
                        (binding.ModiferKeys.HasFlag(BrowserModifierKeys.Ctrl) ? (int)CefEventFlags.ControlDown : 0) |
                        (binding.ModiferKeys.HasFlag(BrowserModifierKeys.Shift) ? (int)CefEventFlags.ShiftDown : 0)
                    );

                    if (bindingModifierKeys == eventKeyModifiers)
                    {
                        return binding;
                    }
                }

                return null;
            }

            public bool OnKeyEvent(
                IWebBrowser browserControl,
                IBrowser browser,
                KeyType type,
                int windowsKeyCode,
                int nativeKeyCode,
                CefEventFlags modifiers,
                bool isSystemKey)
            {
                return false;
            }

            private InteropMessages GetMessageType(KeyType keyType, bool isSystemKey)
            {
                switch (keyType)
                {
                    case KeyType.RawKeyDown:
                    case KeyType.KeyDown:
                        return !isSystemKey ? InteropMessages.WM_KEYDOWN : InteropMessages.WM_SYSKEYDOWN;
                    case KeyType.KeyUp:
                        return !isSystemKey ? InteropMessages.WM_KEYUP : InteropMessages.WM_SYSKEYUP;
                    case KeyType.Char:
                        return !isSystemKey ? InteropMessages.WM_CHAR : InteropMessages.WM_SYSCHAR;
                    default:
                        // Any other key type is not expected from CEF and fails loudly rather than
                        // sending an unknown message.
                        throw new InvalidOperationException($"Unexpected {nameof(KeyType)}: {keyType}");
                }
            }
        }

        public sealed class CustomRequestHandler : ChromiumRendererTelemetryHandler
        {
            public CustomRequestHandler() : base("ChromiumWebBrowser.DevTools")
            {

            }

            /// <summary>
            /// Returning true cancels every navigation while this handler is installed.
            /// </summary>
            protected override bool OnBeforeBrowse(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, bool userGesture, bool isRedirect)
            {
                return true;
            }
        }
    }

    public sealed class DisabledContextMenuHandler : IContextMenuHandler
    {
        public void OnBeforeContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model)
        {
        }

        /// <summary>
        /// Returning true marks every command handled so none is run.
        /// </summary>
        public bool OnContextMenuCommand(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, CefMenuCommand commandId, CefEventFlags eventFlags)
        {
            return true;
        }

        public void OnContextMenuDismissed(IWebBrowser browserControl, IBrowser browser, IFrame frame)
        {
        }

        /// <summary>
        /// Returning true claims the menu is shown by us, so CEF shows none.
        /// </summary>
        public bool RunContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model, IRunContextMenuCallback callback)
        {
            return true;
        }
    }
}
