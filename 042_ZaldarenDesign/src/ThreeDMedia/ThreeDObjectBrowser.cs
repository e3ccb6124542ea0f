/*
 * Hosts a WPF Chromium browser that loads a local 3D object page and drives it through
 * ThreeDObjectEditorApi. The constructor wires handlers, turns LoadingStateChanged into the
 * PageLoaded stream that sets IsPageLoaded, and loads object-3d.html once the browser is
 * initialized. LoadModelAsync waits on that stream, then asks the editor API to initialize and
 * load a model; the ModelLoaded handler settles the loading flags. JavaScript calls share one
 * cancellation source that Dispose cancels. The nested keyboard handler opens docked DevTools for
 * a matched F12 binding or replays other bound keys as WPF input.
 */
using System;
using System.Collections.Generic;
namespace Zaldaren.Design.ThreeDMedia;

using Windows.Forms.EmbeddedBrowser;
using CefSharp;
using CefSharp.WinForms;
using System.Linq;
using System.Threading.Tasks;
using Windows.Forms;
using System.Threading;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Diagnostics;
using Zaldaren.Threading;
using Autofac;
using Microsoft.Extensions.Logging;
using Microsoft.VisualStudio.Threading;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Forms;
using ChromiumWebBrowser = CefSharp.Wpf.ChromiumWebBrowser;
using EmbeddedChromiumWebBrowser = Zaldaren.Windows.Forms.EmbeddedBrowser.ChromiumWebBrowser;
using Rectangle = System.Drawing.Rectangle;
using Key = System.Windows.Input.Key;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using KeyInterop = System.Windows.Input.KeyInterop;
using Keyboard = System.Windows.Input.Keyboard;

public sealed class ThreeDObjectBrowser : ChromiumWebBrowser, IWebBrowserControl
{
    /// <summary>
    /// Cancelled only in Dispose. After that, both EvaluateFunctionAsync overloads return at once,
    /// and pending evaluations end quietly instead of throwing.
    /// </summary>
    private readonly CancellationTokenSource cancellationTokenSource;
    private readonly ThreeDObjectEditorApi threeDObjectEditorApi;
    /// <summary>
    /// Null until ShowDevTools first builds it; each successful open replaces it with a new form.
    /// </summary>
    private Form? devToolsForm;

    public ThreeDObjectBrowser()
    {
        this.cancellationTokenSource = new CancellationTokenSource();

        // IsInitialized is nullable, and only an explicit false throws, so a null value lets
        // construction continue.
        if (Cef.IsInitialized.HasValue && !Cef.IsInitialized.Value)
        {
            throw new InvalidOperationException(
                $"You must call InitializeCef() before creating a {nameof(ChromiumWebBrowser)}");
        }

        // The editor API's ModelLoaded event is what clears IsModelLoading and sets IsModelLoaded
        // after a load.
        this.threeDObjectEditorApi = new ThreeDObjectEditorApi(this);
        this.threeDObjectEditorApi.ModelLoaded += this.ThreeDObjectEditorApi_ModelLoadedAsync;
        this.MenuHandler = new DisabledContextMenuHandler();
        this.LifeSpanHandler = new EmbeddedChromiumWebBrowser.NoCloseLifeSpanHandler(true);
        this.RequestHandler = new ChromiumRendererTelemetryHandler(nameof(ThreeDObjectBrowser), null);
        // F12 is passed as the DevTools key; ControlKeysHandler groups the resulting bindings by
        // root key.
        this.KeyboardHandler = new ControlKeysHandler(new KeyboardHandlingOptions(true, Keys.F12).KeyBindings?.ToList(), this);

        // Only true can pass Select, and DistinctUntilChanged drops repeats, so each subscriber
        // sees at most one true, on the first finished load with a document. DefaultIfEmpty yields
        // false only if the source completes with nothing. ObserveOn needs the synchronization
        // context captured here to be non-null.
        this.PageLoaded = Observable
            .FromEventPattern<LoadingStateChangedEventArgs>(
                handler => this.LoadingStateChanged += handler,
                handler => this.LoadingStateChanged -= handler)
            .Where(pattern =>
            {
                // The browser can be torn down while an event is in flight; an
                // ObjectDisposedException from touching it counts as not loaded.
                try
                {
                    return !IsDisposed && !pattern.EventArgs.Browser.IsLoading &&
                           pattern.EventArgs.Browser.HasDocument;
                }
                catch (ObjectDisposedException)
                {
                    return false;
                }
            })
            .Select(_ => true)
            .DefaultIfEmpty(false)
            .DistinctUntilChanged()
            .ObserveOn(SynchronizationContext.Current!);

        // Because only true reaches this subscriber, IsPageLoaded turns true once and later
        // navigations never reset it.
        this.PageLoaded.Subscribe(isLoaded => this.IsPageLoaded = isLoaded);
        this.ConsoleMessage += this.OnBrowserConsoleMessage;

        // The page can only be loaded once the underlying browser exists, so loading waits for
        // this change.
        this.IsBrowserInitializedChanged += (_, _) =>
        {
            if (this.IsBrowserInitialized)
            {
                this.Load(ChromiumHelper.GetFilePath("object-3d.html"));
            }
        };
    }

    public event EventHandler? DevToolsClosed;

    public event Action? OnModelLoaded;

    public ThreeDObjectEditorApi EditorApi => this.threeDObjectEditorApi;

    public bool IsModelLoaded { get; private set; }

    public bool IsModelLoading { get; private set; }

    /// <summary>
    /// Maps a WinForms-style location onto the WPF margin: X and Y become the left and top margins,
    /// while right and bottom are kept. For example, setting (10, 20) on margin (0, 0, 5, 5) gives
    /// (10, 20, 5, 5). Reading truncates fractional margins to int.
    /// </summary>
    public new System.Drawing.Point Location
    {
        get => new System.Drawing.Point((int)this.Margin.Left, (int)this.Margin.Top);
        set
            => this.Margin = new System.Windows.Thickness(value.X, value.Y, this.Margin.Right, this.Margin.Bottom);
    }

    /// <summary>
    /// Gets the size.
    /// </summary>
    /// <value>
    /// The size.
    /// </value>
    public new System.Drawing.Size Size
    {
        // The setter writes only the width and leaves Height unchanged. The getter truncates both
        // dimensions to int.
        get => new((int)this.Width, (int)this.Height);
        set => this.Width = value.Width;
    }

    /// <summary>
    /// Gets the handle.
    /// </summary>
    /// <value>
    /// The handle.
    /// </value>
    public nint Handle => IntPtr.Zero;

    public bool IsDevToolsOpen { get; private set; }

    /// <summary>
    /// These explicit interface members convert between the interface's int sizes and WPF's double
    /// Width and Height, truncating on read.
    /// </summary>
    int IWebBrowserControl.Width
    {
        get => (int)this.Width;
        set => this.Width = value;
    }

    int IWebBrowserControl.Height
    {
        get => (int)this.Height;
        set => this.Height = value;
    }

    /// <inheritdoc />
    public bool IsPageLoaded { get; private set; }

    /// <inheritdoc />
    public IObservable<bool> PageLoaded { get; }

    bool IWebBrowserControl.IsBrowserInitialized => this.IsBrowserInitialized;

    /// <summary>
    /// Resolved from the container on every access, not cached.
    /// </summary>
    private JoinableTaskFactory Jtf => Configuration.ContainerFactoryBase.Container.Resolve<JoinableTaskFactory>();

    /// <summary>
    /// The returned task ends when the two editor API calls end. IsModelLoaded becomes true only
    /// through the ModelLoaded handler, never here.
    /// </summary>
    public async Task LoadModelAsync(string modelUri, IThreeDObjectModelData modelData)
    {
        // A second call while a load is in progress is dropped, not queued; the flag is cleared
        // when the editor raises ModelLoaded or when the load fails.
        if (this.IsModelLoading)
        {
            return;
        }

        this.IsModelLoading = true;
        // Cleared up front, so callers see no loaded model while the new one is in progress.
        this.IsModelLoaded = false;

        try
        {
        if (!this.IsPageLoaded)
        {
            // Wait for the page to be loaded before performing any initializations.
            // NOTE this only works because CefSharp is designed to not allow an OnLoadEnd until one or
            // more DOM nodes exist on the page.
            await this.PageLoaded.FirstAsync(a => a);
        }

        // Initialization always runs before the load, in this order. ConfigureAwait(true) resumes
        // both on the captured context.
        await this.EditorApi.InitializeModelAsync(true).ConfigureAwait(true);
        await this.EditorApi.LoadModelAsync(modelUri, modelData).ConfigureAwait(true);
        }
        catch
        {
            // Only IsModelLoading is reset on failure, so IsModelLoaded stays false and a later
            // call can retry.
            this.IsModelLoading = false;
            throw;
        }
    }

    /// <summary>
    /// WPF controls don't have any sort of focus management.
    /// </summary>
    public void BringToFront()
    {
    }

    /// <summary>
    /// This removes <see cref="CefSharp.JavascriptBinding.CamelCaseJavascriptNameConverter" /> that is used by default,
    /// the result
    /// is that .Net binded object method names and properties will have the same casing as they do in .Net.
    /// </summary>
    public void DisableCamelCaseJavaScriptNames() => this.JavascriptObjectRepository.NameConverter = null;

    /// <summary>
    /// The untyped variant. It returns at once after disposal, and it swallows both cancellation
    /// from Dispose and a CancellationTokenDisposedException.
    /// </summary>
    public async Task EvaluateFunctionAsync(string methodName, params object?[]? args)
    {
        if (this.cancellationTokenSource.IsCancellationRequested)
        {
            return;
        }

        try
        {
            await JavaScriptEvaluationHelper.EvaluateFunctionAsync(this, methodName, args)
                .WithCancellation(this.cancellationTokenSource.GetTokenOrThrow())
                .ConfigureAwait(true);
        }
        catch (OperationCanceledException)
        {
        }
        catch (CancellationTokenDisposedException)
        {
        }
    }

    /// <summary>
    /// The typed variant yields default(T) both after disposal and on cancellation, so callers
    /// cannot tell a cancelled call from a default JavaScript result. Unlike the untyped overload,
    /// it reads Token directly.
    /// </summary>
    public async Task<T?> EvaluateFunctionAsync<T>(string methodName, params object?[]? args)
    {
        if (this.cancellationTokenSource.IsCancellationRequested)
        {
            return default;
        }

        try
        {
            return await JavaScriptEvaluationHelper.EvaluateFunctionAsync<T>(this, methodName, args)
                .WithCancellation(this.cancellationTokenSource.Token)
                .ConfigureAwait(true);
        }
        catch (OperationCanceledException)
        {
            return default;
        }
    }

    /// <summary>
    /// Started without awaiting: the script text goes in as the method name with no arguments, and
    /// the caller neither waits for it nor receives its exceptions. The cancellation source is not
    /// consulted here.
    /// </summary>
    public void ExecuteScript(string script) => JavaScriptEvaluationHelper.EvaluateFunctionAsync(this, script).Forget();

    /// <inheritdoc cref="IJavaScriptHost.ExecuteFunction" />
    public void ExecuteFunction(string methodName, params object?[]? args) =>
        JavaScriptEvaluationHelper.EvaluateFunctionAsync(this, methodName, args)
            .Forget();

    /// <inheritdoc cref="IJavaScriptHost.RegisterJsObject" />
    public void RegisterJsObject(string name, object objectToBind, bool async = false)
        => this.JavascriptObjectRepository.Register(name, objectToBind, null);

    /// <summary>
    /// Closing the form runs its FormClosed handler, which raises DevToolsClosed and clears
    /// IsDevToolsOpen.
    /// </summary>
    public void CloseDevTools() => this.devToolsForm?.Close();

    public void ShowDevTools()
    {
        // Only one DevTools window exists at a time; a request while one is open does nothing.
        if (this.IsDevToolsOpen)
        {
            return;
        }

        // Places DevTools over the lower half of the main form. For example, main bounds at (100,
        // 50) sized 1200 by 800 give a window at (100, 450) sized 1200 by 400. A current main form
        // must exist.
        var mainBounds = MainFormBase.Current!.Bounds;
        var devToBounds = new Rectangle(
            mainBounds.Location.X,
            mainBounds.Location.Y + (mainBounds.Size.Height / 2),
            mainBounds.Size.Width,
            mainBounds.Size.Height / 2);

        this.devToolsForm = new Form
        {
            Width = devToBounds.Width,
            Height = devToBounds.Height,
            StartPosition = FormStartPosition.Manual,
            Location = new System.Drawing.Point(devToBounds.X, devToBounds.Y),
            ShowInTaskbar = false,
            Text = "DevTools",
            Icon = ZaldarenApplication.AppIcon,
            KeyPreview = true,
        };

        // Registered before the form is shown, so the flag and event follow every close, whether
        // by the user, CloseDevTools or Dispose.
        this.devToolsForm.FormClosed += (_, _) =>
        {
            this.DevToolsClosed?.Invoke(this, EventArgs.Empty);
            this.IsDevToolsOpen = false;
        };

        // Kept in locals so the RestoreHandlers local function can put them back later from the
        // host's Disposed callback.
        var ogLifeSpanHandler = this.LifeSpanHandler;
        var ogRequestHandler = this.RequestHandler;

        // NOTE: There's some funky behaviour that occurs when ShowDevToolsDockedMethod is called more than once.
        // Thus I'm massaging the LifeSpanHandler and RequestHandler as a workaround.
        // I've tried replacing both with DummyLifeSpanHandler and DummyRequestHandler respectively. But LifeSpanHandler has deprecated
        // constructor for CefSharp.Wpf LifeSpanHandler and CefSharp.WinForms LifeSpanHandler throws an exception when it receives null constructor param.
        // As for the DummyRequestHandler, it apparently needs a platform-runtime-specific implementation.
        // That leaves the massaging done below as the only viable option.
        this.LifeSpanHandler = CefSharp.WinForms.Handler.LifeSpanHandler.Create().Build();
        this.RequestHandler = new EmbeddedChromiumWebBrowser.CustomRequestHandler();
        var host = this.ShowDevToolsDocked(this.devToolsForm, "ChromiumHostControlDevTools");

        // If docking gives no host, no window is shown and the flag stays false. The handlers are
        // restored at once, and a later request can try again.
        if (host is null)
        {
            RestoreHandlers();
            return;
        }

        // Need to wait until both devTools instance has actually been created _before_ setting these handlers,
        // if we don't then this causes a weird issue where devTools opens in Visual Studio, and not in our app
        host.Disposed += delegate { RestoreHandlers(); };

        // Set only after a host exists, so a failed attempt leaves the flag false. The form is
        // shown owned by the main form.
        this.IsDevToolsOpen = true;
        this.devToolsForm.Show(ZaldarenApplication.MainForm);

        // ReSharper disable VariableHidesOuterVariable
        void RestoreHandlers()
        {
            this.LifeSpanHandler = ogLifeSpanHandler;
            this.RequestHandler = ogRequestHandler;
        }

        // ReSharper restore VariableHidesOuterVariable
    }

    /// <summary>
    /// Switches to the main thread before changing state, so the flags and OnModelLoaded
    /// subscribers run there. Jtf.Run blocks the raising thread until that finishes.
    /// </summary>
    private void ThreeDObjectEditorApi_ModelLoadedAsync(object? sender, EventArgs e)
    {
        this.Jtf.Run(async () =>
        {
            await this.Jtf.SwitchToMainThreadAsync();

            this.IsModelLoading = false;
            this.IsModelLoaded = true;
            this.OnModelLoaded?.Invoke();
        });
    }

    private void OnBrowserConsoleMessage(object sender, ConsoleMessageEventArgs e)
    {
        var loggerMessage = e.Message;
        var loggerSource = e.Source;
        var loggerLine = e.Line;
        // Every page console message is logged at Information level, along with its source and
        // line.
        Loggers.Object3d.LogInformation($"Console Message: {loggerMessage}, Source: {loggerSource}, Line: {loggerLine}");
    }

    /// <inheritdoc />
    protected override void Dispose(bool disposing)
    {
        // Base disposal runs first. Cancelling then makes pending and later JavaScript evaluations
        // return early, and any open DevTools form is closed.
        base.Dispose(disposing);

        if (disposing)
        {
            this.cancellationTokenSource.Cancel();

            this.devToolsForm?.Close();
            this.IsDevToolsOpen = false;
        }
    }

    /// <summary>
    /// Intercepts keys before Chromium handles them. A matched binding either becomes a DevTools
    /// request (F12) or is re-raised as a WPF key event so host shortcuts still work. Unmatched
    /// keys go on to the page.
    /// </summary>
    private sealed class ControlKeysHandler : IKeyboardHandler
    {
        private readonly IWebBrowserControl webBrowser;
        /// <summary>
        /// Keyed by the integer value of each binding's root key, which is compared directly with
        /// Chromium's windows key code. Several bindings may share a key and differ only by
        /// modifiers.
        /// </summary>
        private readonly Dictionary<int, List<BrowserKeyBinding>> keyBindings;

        public ControlKeysHandler(IList<BrowserKeyBinding>? keyBindings, IWebBrowserControl webBrowser)
        {
            this.webBrowser = webBrowser;
            this.keyBindings = keyBindings
                .GroupBy(binding => (int)binding.RootKey)
                .ToDictionary(
                    binding => binding.Key,
                    binding => binding.ToList());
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
            var match = this.FindKeyBinding(windowsKeyCode, modifiers);

            if (match is null)
            {
                return false;
            }

            // Resolved from the container on each matched key press.
            var jtf = Configuration.ContainerFactoryBase.Container.Resolve<JoinableTaskFactory>();

            // F12 is taken only when the sender is the WPF browser. Returning true keeps Chromium
            // from processing the key further.
            if (match.Value.RootKey == Keys.F12 && browserControl is ChromiumWebBrowser)
            {
                jtf.Run(async () =>
                {
                    await jtf.SwitchToMainThreadAsync();

                    // webBrowser is the browser supplied at construction, here this
                    // ThreeDObjectBrowser.
                    if (this.webBrowser is ThreeDObjectBrowser threeDBrowser)
                    {
                        threeDBrowser.ShowDevTools();
                    }
                });

                return true;
            }

            // Other matched keys are rebuilt as WPF events with a zero timestamp and pushed
            // through the input manager, so WPF handlers receive them.
            if (browserControl is ChromiumWebBrowser wpfControl)
            {
                jtf.Run(async () =>
                {
                    await jtf.SwitchToMainThreadAsync();

                    var key = KeyInterop.KeyFromVirtualKey(windowsKeyCode);
                    // A key type other than down or up, such as Char, throws here, and Jtf.Run
                    // rethrows it to the caller of OnPreKeyEvent.
                    var routedEvent = GetRoutedEvent(type, isSystemKey);
                    var keyEvent = new KeyEventArgs(Keyboard.PrimaryDevice, PresentationSource.FromVisual(wpfControl), default, key)
                    {
                        RoutedEvent = routedEvent,
                    };

                    System.Windows.Input.InputManager.Current.ProcessInput(keyEvent);
                });

                return true;
            }

            return false;
        }

        /// <summary>
        /// Requires the exact modifier set. For example, pressing Ctrl+Shift matches a binding with
        /// Control and Shift but not one with Control alone.
        /// </summary>
        private BrowserKeyBinding? FindKeyBinding(int windowsKeyCode, CefEventFlags modifiers)
        {
            if (!this.keyBindings.ContainsKey(windowsKeyCode))
            {
                return null;
            }

            List<BrowserKeyBinding> bindings = this.keyBindings[windowsKeyCode];

            // Reduces Chromium's flags to Control, Alt and Shift, so other flags such as caps lock
            // don't block a match.
            var modifierKeyBinding = (modifiers.HasFlag(CefEventFlags.ControlDown)
                                         ? CefEventFlags.ControlDown
                                         : 0) |
                                     (modifiers.HasFlag(CefEventFlags.AltDown) ? CefEventFlags.AltDown : 0) |
                                     (modifiers.HasFlag(CefEventFlags.ShiftDown)
                                         ? CefEventFlags.ShiftDown
                                         : CefEventFlags.None);

            foreach (var binding in bindings)
            {
                var modifierKeysMap = (binding.ModiferKeys.HasFlag(BrowserModifierKeys.Control)
                                          ? CefEventFlags.ControlDown
                                          : 0) |
                                      (binding.ModiferKeys.HasFlag(BrowserModifierKeys.Alt)
                                          ? CefEventFlags.AltDown
                                          : 0) |
                                      (binding.ModiferKeys.HasFlag(BrowserModifierKeys.Shift)
                                          ? CefEventFlags.ShiftDown
                                          : 0);

                // The first binding with an identical modifier set wins, in the order the bindings
                // were supplied.
                if (modifierKeysMap == modifierKeyBinding)
                {
                    return binding;
                }
            }

            return null;
        }

        /// <summary>
        /// Returning false leaves keys not taken in OnPreKeyEvent to normal browser handling.
        /// </summary>
        public bool OnKeyEvent(IWebBrowser browserControl, IBrowser browser, KeyType type, int windowsKeyCode,
            int nativeKeyCode, CefEventFlags modifiers, bool isSystemKey)
        {
            return false; // No key events should get to here
        }

        private static RoutedEvent GetRoutedEvent(KeyType keyType, bool isSystemKey) => keyType switch
        {
            KeyType.RawKeyDown or KeyType.KeyDown => Keyboard.KeyDownEvent,
            KeyType.KeyUp => Keyboard.KeyUpEvent,
            _ => throw new InvalidOperationException($"Unexpected KeyType: {keyType}")
        };
    }
}
