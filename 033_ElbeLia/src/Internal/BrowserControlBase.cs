/*
 * Hosts a CefSharp WPF browser as a user control and applies shared behaviour to it. The
 * constructor calls the subclass's Initialize, resolves the proxy provider and then calls
 * ConfigureCefBrowser, which installs the request, menu, dialog and focus handlers and blocks
 * Ctrl+wheel zoom. A per-control BrowserClipboard is placed in the shared
 * FormatterContext.ClipboardBinding when the browser gains focus. It is removed again on lost
 * focus, on focus leaving the browser, or on unload, but only while it is still the bound
 * instance. ShowDevTools is limited to internal identities. With Ctrl held it opens DevTools
 * docked in a separate WinForms window and swaps the inspected browser's handlers until that view
 * is disposed. With Alt held it reports CEF status. Script-facing message boxes map button and
 * icon names to WinForms enums and show on the UI thread.
 */
using System;
using System.Drawing;
using System.Reactive.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Zaldaren;
using Zaldaren.Configuration;
using Zaldaren.Design.UI.Ribbon;
using static Zaldaren.Instances;
using Zaldaren.Model;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.EmbeddedBrowser;
using Autofac;
using CefSharp;
using CefSharp.Handler;
using CefSharp.Wpf;
using CefSharp.WinForms;
using ChromiumWebBrowser = CefSharp.Wpf.ChromiumWebBrowser;
using Component = System.ComponentModel.Component;
using DockStyle = System.Windows.Forms.DockStyle;
using Control = System.Windows.Forms.Control;

namespace ElbeLia.Internal;

internal abstract class BrowserControlBase : System.Windows.Controls.UserControl
{
    /// <summary>
    /// Created in ConfigureCefBrowser and compared by reference, so this control clears the global
    /// binding only when it is the one that set it.
    /// </summary>
    private BrowserClipboard browserClipboard;

    /// <summary>
    /// Initialize runs from the base constructor, before any derived constructor body, and must
    /// leave CefWebBrowser non-null because ConfigureCefBrowser dereferences it right after.
    /// </summary>
    private protected BrowserControlBase()
    {
        Initialize();
        ProxyProvider = ContainerFactoryBase.Container.Resolve<IProxyProvider>();
        ConfigureCefBrowser();
    }

    protected abstract ChromiumWebBrowser CefWebBrowser { get; }

    protected IProxyProvider ProxyProvider { get; }

    /// <summary>
    /// Set true only after the DevTools window is shown and reset when the DevTools control is
    /// disposed, so a second Ctrl-click while it is open does nothing.
    /// </summary>
    public bool IsDevToolsOpen { get; private set; }

    protected abstract void Initialize();

    /// <summary>
    /// Called from the WPF LostFocus event and from the CEF focus handler when focus leaves the
    /// browser. The reference check stops a late lost-focus here from wiping a binding another
    /// control has already taken.
    /// </summary>
    public virtual void OnLostFocus() 
    {
        if (ReferenceEquals(FormatterContext.ClipboardBinding, browserClipboard))
        {
            FormatterContext.ClipboardBinding = null;
        }
    }

    /// <summary>
    /// Hook for subclasses, invoked on the UI thread just after this control's clipboard became the
    /// active binding.
    /// </summary>
    public virtual void OnGotFocus() 
    {
    }

    protected virtual void ConfigureCefBrowser()
    {
        // The type name is passed as a context label, so each concrete control is distinguishable
        // in the request handler.
        CefWebBrowser.RequestHandler = new ProxyRequestConfiguration(ProxyProvider, GetType().Name);

        //disable Chromium right click
        CefWebBrowser.MenuHandler = new DisabledContextMenuHandler();

        //disable Ctrl + scroll zoom
        CefWebBrowser.PreviewMouseWheel += SuppressCtrlZoom;
        // JavaScript alert and confirm dialogs are marshalled to this browser's WPF dispatcher.
        CefWebBrowser.JsDialogHandler = new WpfMessageBoxExDialogHandler();

        // Must exist before the focus handler is built, since the handler captures this instance.
        browserClipboard = new BrowserClipboard(CefWebBrowser);

        CefWebBrowser.FocusHandler = new BrowserFocusHandler(browserClipboard, this);
        CefWebBrowser.LostFocus += (_, _) => OnLostFocus();
        // Unloading releases the clipboard binding too, because a removed control may never get a
        // lost-focus event.
        Unloaded += OnBrowserControlUnloaded;

    }

    /// <summary>
    /// Blocks the caller until the box closes, because Dispatcher.Invoke runs it synchronously on
    /// the UI thread. Returns the result's ToString text. An unrecognised buttons string throws
    /// ArgumentOutOfRangeException through Invoke back to the caller.
    /// </summary>
    protected string ShowMessageBox(string message, string caption, string buttons, string messageIcon, string[] buttonLabels)
    {
        return Dispatcher.Invoke(() => MessageBoxEx.Show(Zaldaren.Windows.Forms.Forms.MainFormBase.Current, message, caption, MessageBoxButtonsStringMap(buttons), 
            MessageBoxIconStringMap(messageIcon), buttonLabels).ToString());
    }

    /// <summary>
    /// See the following resources for info on the architecture for DevTools
    /// Overview - https://developer.chrome.com/docs/devtools/overview/
    /// Architecture - https://chromium.googlesource.com/chromium/src/+/refs/heads/main/third_party/blink/renderer/devtools/README.md
    /// </summary>
    protected void ShowDevTools(ChromiumWebBrowser browser, bool showInTaskBar = true, IntPtr parentWindowHandle = default)
    {
        if (!ContainerFactoryBase.Container.Resolve<IIdentification>().IsInternal)
        {
            return;
        }

        // Ctrl is tested first, so holding Ctrl and Alt together opens DevTools and skips the
        // status report.
        if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
        {
            if (IsDevToolsOpen) return;

            double width = 0;
            double height = 0;
            double widthDefault = 400;
            double heightDefault = 400;

            // An explicit parent handle wins; otherwise the WinForms main form is used for both
            // placement and ownership.
            var windowHandle = parentWindowHandle != IntPtr.Zero ? parentWindowHandle : Zaldaren.Windows.Forms.Forms.MainFormBase.Current.Handle;
            var rect            = RECT.Empty;
            
            // Places DevTools over the lower half of the window. Example: window at (100, 50)
            // sized 1200x800 gives a form at (100, 450) sized 1200x400.
            if (windowHandle != IntPtr.Zero && user32.GetWindowRect(windowHandle, ref rect))
            {
                heightDefault = rect.Size.Height / 2;
                widthDefault = rect.Size.Width;
                width = rect.X;
                height = rect.Y + heightDefault;
            }
            else
            {
                // Fallback when no handle or GetWindowRect fails: the same lower-half layout from
                // the WPF main window. With no main window either, the form is 400x400 at (0, 0).
                var mainWindow = Application.Current?.MainWindow;
                if (mainWindow != null)
                {
                    width = mainWindow.Left;
                    height = mainWindow.Top + mainWindow.Height / 2;
                    widthDefault = mainWindow.Width;
                    heightDefault = mainWindow.Height / 2;
                }
            }

            // The int casts truncate fractional WPF coordinates.
            var rectDockPane = new Rectangle((int)width, (int)height, (int)widthDefault, (int)heightDefault);

            var form = new System.Windows.Forms.Form()
            {
                Width = rectDockPane.Width,
                Height = rectDockPane.Height,
                StartPosition = System.Windows.Forms.FormStartPosition.Manual,
                Location = new System.Drawing.Point(rectDockPane.X, rectDockPane.Y),
                ShowInTaskbar = showInTaskBar,
                Text = "DevTools",
                Icon = ZaldarenApplication.AppIcon
            };

            // Originals are kept so ResetChromium can restore them when DevTools fails to open or
            // is later disposed.
            var ogLifeSpanHandler = browser.LifeSpanHandler;
            var ogKeyboardHandler = browser.KeyboardHandler;
            var ogRequestHandler = browser.RequestHandler;

            void ResetChromium()
            {
                browser.LifeSpanHandler = ogLifeSpanHandler;
                browser.KeyboardHandler = ogKeyboardHandler;
                browser.RequestHandler = ogRequestHandler;
            }

            // While DevTools is open, the inspected browser reports every key event as handled,
            // claims F12, and cancels each navigation through the handlers below.
            browser.LifeSpanHandler = CefSharp.WinForms.Handler.LifeSpanHandler.Create(null).Build();
            browser.KeyboardHandler = new CustomKeyboardHandler();
            browser.RequestHandler = new CustomRequestHandler(GetType().Name + ".DevTools");
            var devTools = browser.ShowDevToolsDocked(form, "ChromiumHostControlDevTools", DockStyle.Fill, 0, 0);
            // A null result means no DevTools view was created: handlers are restored, the unused
            // form is disposed, and IsDevToolsOpen stays false.
            if (devTools == null)
            {
                ResetChromium();
                form.Dispose();
                return;
            }

            // Closing DevTools disposes its control, which restores the saved handlers and
            // re-enables opening.
            devTools.Disposed += (_, _) =>
            {
                ResetChromium();
                IsDevToolsOpen = false;
            };

            if (parentWindowHandle != IntPtr.Zero)
            {
                // The raw handle is wrapped so it can act as the WinForms owner window.
                form.Show(new Zaldaren.Runtime.Remoting.WindowWrapper(windowHandle));
            }
            else
            {
                form.Show(Zaldaren.Windows.Forms.Forms.MainFormBase.Current);
            }

            IsDevToolsOpen = true;
            return;
        }

        if (Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt))
        {
            // The status text goes to the clipboard and into the message box.
            var message = GetBrowserStatusMessage(browser);
            ClipboardEx.SetText(message);
            MessageBox.Show($"Chromium status (copied to clipboard:)\n{message}", "Browser Status");
        }
    }

    /// <summary>
    /// Marking the wheel event handled while Ctrl is down stops it reaching Chromium, so the page
    /// never zooms.
    /// </summary>
    private static void SuppressCtrlZoom(object sender, MouseWheelEventArgs e)
    {
        if (Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
            e.Handled = true;
    }

    private void OnBrowserControlUnloaded(object sender, RoutedEventArgs e)
    {
        if (ReferenceEquals(FormatterContext.ClipboardBinding, browserClipboard))
        {
            FormatterContext.ClipboardBinding = null;
        }
    }

    #region MessageBoxEx

    /// <summary>
    /// Unknown or null names fall back to no icon; "Error" maps to the Hand icon.
    /// </summary>
    private static System.Windows.Forms.MessageBoxIcon MessageBoxIconStringMap(string iconName)
    {
        switch (iconName)
        {
            case "None":
                return System.Windows.Forms.MessageBoxIcon.None;

            case "Error":
                return System.Windows.Forms.MessageBoxIcon.Hand;

            case "Question":
                return System.Windows.Forms.MessageBoxIcon.Question;

            case "Warning":
                return System.Windows.Forms.MessageBoxIcon.Warning;

            case "Information":
                return System.Windows.Forms.MessageBoxIcon.Information;

            default:
                return System.Windows.Forms.MessageBoxIcon.None;
        }
    }

    /// <summary>
    /// Unlike the icon map there is no fallback: any other value, including null, throws.
    /// </summary>
    private static System.Windows.Forms.MessageBoxButtons MessageBoxButtonsStringMap(string buttonNames)
    {
        switch (buttonNames)
        {
            case "OK":
                return System.Windows.Forms.MessageBoxButtons.OK;

            case "OKCancel":
                return System.Windows.Forms.MessageBoxButtons.OKCancel;

            case "AbortRetryIgnore":
                return System.Windows.Forms.MessageBoxButtons.AbortRetryIgnore;

            case "YesNoCancel":
                return System.Windows.Forms.MessageBoxButtons.YesNoCancel;

            case "YesNo":
                return System.Windows.Forms.MessageBoxButtons.YesNo;

            case "RetryCancel":
                return System.Windows.Forms.MessageBoxButtons.RetryCancel;

            default:
                throw new ArgumentOutOfRangeException(nameof(buttonNames), buttonNames, "Value is not supported");
        }
    }

    #endregion

    /// <summary>
    /// Accepts null so the report still lists global CEF state when no browser exists.
    /// </summary>
    private static string GetBrowserStatusMessage(ChromiumWebBrowser? browserControl)
    {
        var message = new StringBuilder();
        message.AppendLine("CEF status:");
        message.AppendLine($"IsInitialized: {Cef.IsInitialized}");
        message.AppendLine($"ChromiumVersion: {Cef.ChromiumVersion}");
        message.AppendLine($"CefVersion: {Cef.CefVersion}");
        message.AppendLine($"CefSharpVersion: {Cef.CefSharpVersion}");
        message.AppendLine("------------------------------------------------");
        message.AppendLine("Chromium browser status:");
        if (browserControl == null)
        {
            message.AppendLine("browser is null");
        }
        else
        {
            message.AppendLine($"IsBrowserInitialized: {browserControl.IsBrowserInitialized}");
            message.AppendLine($"IsLoading: {browserControl.IsLoading}");
            message.AppendLine($"IsDisposed: {browserControl.IsDisposed}");
            message.AppendLine($"Address: {browserControl.Address}");
        }

        return message.ToString();
    }

    /// <summary>
    /// OnKeyEvent returns true for every key, so all keys count as handled. OnPreKeyEvent returns
    /// true only for key code 123 and passes the rest on.
    /// </summary>
    private sealed class CustomKeyboardHandler : KeyboardHandler 
    {
        protected override bool OnKeyEvent(IWebBrowser chromiumWebBrowser, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode, CefEventFlags modifiers, bool isSystemKey)
        {
            return true;
        }

        protected override bool OnPreKeyEvent(IWebBrowser chromiumWebBrowser, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode, CefEventFlags modifiers, bool isSystemKey, ref bool isKeyboardShortcut)
        {
            if (windowsKeyCode == 123) // User pressed F12
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// OnBeforeBrowse returns true for every request, which cancels all navigation while this
    /// handler is installed.
    /// </summary>
    private sealed class CustomRequestHandler : ChromiumRendererTelemetryHandler
    {
        public CustomRequestHandler(string browserContext)
            : base(browserContext)
        {

        }

        protected override bool OnBeforeBrowse(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, bool userGesture, bool isRedirect)
        {
            return true;
        }
    }

    /// <summary>
    /// Adapts the browser's copy, cut and paste to the application's IClipboard. ClipboardChanged
    /// ignores subscribers, so it is never raised, and duplicate is unsupported.
    /// </summary>
    internal sealed class BrowserClipboard : IClipboard
    {
        private readonly ChromiumWebBrowser browser;

        public event EventHandler ClipboardChanged
        {
            add { }
            remove { }
        }

        public bool CanCopy => CanCopyText;

        /// <summary>
        /// Paste needs a live browser that holds focus and text on the system clipboard; any
        /// missing condition yields false.
        /// </summary>
        public bool CanPaste
        {
            get
            {
                if (IsBrowserAvailable == false)
                {
                    return false;
                }

                if (browser.IsFocused == false)
                {
                    return false;
                }

                if (CanPasteText)
                {
                    return true;
                }

                return false;
            }
        }

        public bool CanDuplicate => false;

        /// <summary>
        /// Cut is allowed exactly when copy is, which is whenever the browser is not disposed.
        /// </summary>
        public bool CanCut => CanCopy;

        private bool CanCopyText => IsBrowserAvailable;

        private bool CanPasteText => ClipboardEx.ContainsText();

        bool IsBrowserAvailable => !browser.IsDisposed;

        public BrowserClipboard(ChromiumWebBrowser browser)
        {
            this.browser = browser;
        }
        
        public void Copy()
        {
            if (CanCopyText)
            {
                browser.Copy();
            }
        }

        public void Cut()
        {
            if (CanCopyText)
            {
                browser.Cut();
            }
        }

        public void Duplicate()
        {
        }

        /// <summary>
        /// Returns true after asking the browser to paste, and false without acting when the
        /// browser is disposed or the clipboard has no text.
        /// </summary>
        public bool Paste(PasteFormatting pasteFormatting)
        {
            if (IsBrowserAvailable && CanPasteText)
            {
                browser.Paste();
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// CEF focus callbacks are marshalled onto the browser's dispatcher before they touch WPF state
    /// or the shared clipboard binding; non-WPF browsers are ignored.
    /// </summary>
    private sealed class BrowserFocusHandler : IFocusHandler
    {
        private readonly IClipboard clipboard;

        private readonly BrowserControlBase browserControl;

        public BrowserFocusHandler(IClipboard clipboard, BrowserControlBase browserControl)
        {
            this.clipboard = clipboard;
            this.browserControl = browserControl;
        }

        public void OnGotFocus(IWebBrowser chromiumWebBrowser, IBrowser browser)
        {
            if (chromiumWebBrowser is ChromiumWebBrowser browserWpf)
            {
                browserWpf.Dispatcher.Invoke(() =>
                {
                    FormatterContext.ClipboardBinding = clipboard;
                    browserControl.OnGotFocus();
                });

            }
        }

        public bool OnSetFocus(IWebBrowser chromiumWebBrowser, IBrowser browser, CefFocusSource source)
        {
            // Returning true cancels the focus change, so the browser refuses focus while a page
            // is still loading.
            return browser.IsLoading;
        }

        public void OnTakeFocus(IWebBrowser chromiumWebBrowser, IBrowser browser, bool next)
        {
            // When focus leaves the browser, such as by tabbing out, the same release path as WPF
            // lost focus runs.
            if (chromiumWebBrowser is ChromiumWebBrowser browserWpf)
            {
                browserWpf.Dispatcher.Invoke(browserControl.OnLostFocus);
            }
        }
    }

    private sealed class WpfMessageBoxExDialogHandler : MessageBoxExDialogHandler
    {
        protected override bool? Invoke(IWebBrowser webBrowser, Func<bool?> func)
        {
            // Runs the dialog on the browser's UI thread; a non-WPF browser yields null without
            // showing anything.
            return (webBrowser as ChromiumWebBrowser)?.Dispatcher.Invoke(func);
        }
    }
}
