/*
 * Shows a modal AI writing dialog that renders the view model's HTML in an embedded Chromium
 * browser and writes the user's choice back through the view model. ShowWindowAsync checks
 * connectivity, builds the view model and window, wires events, places the window near a screen
 * point and blocks until it closes. View-model content reaches the page as injected script, and
 * text selected in the page comes back as a posted message. The page can only be written after the
 * browser is initialized, so the content captured at creation is written once the blank starting
 * page loads. Custom resize handles change the window width and the heights of the browser and
 * prompt areas, and the menu's maximum height is recalculated after load, drag, resize and mode
 * changes.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using Autofac;
using CefSharp;
using CefSharp.Wpf;
using Zaldaren.Configuration;
using Zaldaren.Diagnostics;
using ElbeLia.Ai.Writer.ViewModel;
using Zaldaren.Text.Forms;
using Zaldaren.Windows.Forms.EmbeddedBrowser;
using ElbeLia.Ai.Writer.TextConversion;
using WpfPoint = System.Windows.Point;
using Microsoft.Extensions.Logging;
using Zaldaren.Design.Ai;
using Zaldaren.ThreeSixty.Model;
using Zaldaren;

namespace ElbeLia.Ai.Writer.View;

internal partial class AiWriterWindow
{
    /// <summary>
    /// Snapshot of the view model's content taken at creation, written into the page once the
    /// browser's starting HTML has loaded.
    /// </summary>
    private string initialContent;
    /// <summary>
    /// Cached menu heights, where 0 means not yet measured; see GetOptionsMenuHeight.
    /// </summary>
    private int optionsMenuHeight;
    private int refineOptionsMenuHeight;

    public AiWriterWindow()
    {
        InitializeComponent();
        FeatureExtensions.IsAvailable(Features.AiAssistantSubscription);
    }

    /// <summary>
    /// Show Ai Writer window which sets the pane content. The window is placed close to
    /// <paramref name="topCenterPoint"/>.
    /// </summary>
    /// <param name="parentWindowHandle">Handle of the owner window.</param>
    /// <param name="textPane">Text pane whose content is written.</param>
    /// <param name="topCenterPoint">Screen point at which to center the top of the window.</param>
    /// <param name="initialPrompt">Initial prompt which is automatically sent when screen is first shown.</param>
    public static async Task ShowWindowAsync(IntPtr parentWindowHandle, TextPane textPane, System.Drawing.Point topCenterPoint, string initialPrompt = null)
    {
        // If internet connection was not able to be established, then silently fail
        if (await ContainerFactoryBase.Container.Resolve<IAiConnectionHelper>().EnsureInternetConnectionAsync(showMessageBox: false).ConfigureAwait(true) == false)
        {
            return;
        }

        // The view model and window are only built once connectivity is confirmed, so a failed
        // check leaves nothing on screen.
        var viewModel = new AiWriterWindowViewModel(textPane, initialPrompt);
        var dialog = new AiWriterWindow { DataContext = viewModel, initialContent = viewModel.CurrentContent };
        dialog.InitializeEventHandlers(viewModel);

        // Ensure window AiWriterWindow is shown on the screen it started on
        var rectangle = System.Windows.Forms.Screen.FromPoint(System.Windows.Forms.Cursor.Position)
            .Bounds;
        // The window's top centre is clamped to the screen under the cursor, which need not be the
        // screen containing topCenterPoint. For example, with bounds 0..1920 by 0..1080 and a
        // width of 600, X is kept within 330..1590 and Y within 100..480, so a point of (100, 900)
        // becomes (330, 480), giving Left 30 and Top 490.
        var clampedPoint = new WpfPoint(
            Math.Min(Math.Max(topCenterPoint.X, rectangle.Left + dialog.Width / 2 + 30), rectangle.Right - dialog.Width / 2 - 30),
            Math.Min(Math.Max(topCenterPoint.Y, 100), rectangle.Bottom - 600));

        // Set owner to avoid flickering when dialog.ShowDialog() is called.
        new WindowInteropHelper(dialog).Owner = parentWindowHandle;

        // Move window to dropdown location
        dialog.WindowStartupLocation = WindowStartupLocation.Manual;
        dialog.Left = clampedPoint.X - dialog.Width / 2;
        dialog.Top = clampedPoint.Y + 10;

        // ShowDialog blocks until the window closes, so the returned task completes only after the
        // dialog has gone.
        dialog.ShowDialog();
    }

    private void InitializeEventHandlers(AiWriterWindowViewModel viewModel)
    {
        // Content changes are pushed into the browser, and a switch between original and refined
        // content changes which menu height applies.
        viewModel.PropertyChanged += (_, args) =>
        {
            if (args.PropertyName == nameof(AiWriterWindowViewModel.CurrentContent))
            {
                UpdateContent(viewModel.CurrentContent);
            }

            if (args.PropertyName == nameof(AiWriterWindowViewModel.IsOriginalContent))
            {
                SetMenuHeight(viewModel);
            }
        };
        // Only Replace and Append (Insert Below) count as accepting the result; any other session
        // key closes the dialog with a false result.
        viewModel.CloseRequested += (_, sessionKey) => { DialogResult = sessionKey is AiConnectWriterSessionKeys.Replace or AiConnectWriterSessionKeys.Append; Close(); };
        // Focuses the prompt and puts the caret after its last character.
        viewModel.PromptFocusRequested += (_, _) =>
        {
            PromptTextBox.Focus();
            PromptTextBox.Select(PromptTextBox.Text.Length, 0);
        };
        // After a generation, every menu scroll viewer goes back to its top.
        viewModel.GenerationComplete += (_, _) =>
        {
            RefineScrollViewer.ScrollToTop();
            EmptyContentScrollViewer.ScrollToTop();
            OptionsScrollViewer.ScrollToTop();
        };
        // Runs after each frame load, so every newly loaded document gets a selectionchange
        // listener that posts the HTML of the current selection back to the host.
        CefBrowser.FrameLoadEnd += (_, _) =>
        {
            CefBrowser.ExecuteScriptAsync(
                "document.addEventListener(\"selectionchange\", () => {\r\n" +
                "var div = document.createElement('div');\r\n" +
                "div.appendChild(window.getSelection().getRangeAt(0).cloneContents());\r\n" +
                "CefSharp.PostMessage(div.innerHTML);\r\n" +
                "});");
        };
        // Completes the selection round trip: each posted message becomes the view model's
        // SelectedHtml.
        CefBrowser.JavascriptMessageReceived += (_, args) => viewModel.SelectedHtml = args.Message.ToString();
        // DragMove returns only when the button is released, so the menu height is recalculated
        // for the new Top, which changes the space left below the window.
        DragHeader.MouseLeftButtonDown += (_, _) =>
        {
            DragMove();
            SetMenuHeight(viewModel);
        };
        // Menu height needs a laid-out window, which is why it is set here; the view model's load
        // work is started on the joinable task factory without waiting for it.
        Loaded += (_, _) =>
        {
            SetMenuHeight(viewModel);
            PromptTextBox.Focus();
            ContainerFactoryBase.Container.Resolve<Microsoft.VisualStudio.Threading.JoinableTaskFactory>()
                .RunAsync(async () => await viewModel.HandleDialogLoadedAsync().ConfigureAwait(true)).Forget();
        };
        Closing += (_, _) => viewModel.NotifyClosing();

        // Resizing functionality
        foreach (var sizeHandle in new[] { SizeTopLeft, SizeTopRight, SizeBottomLeft, SizeBottomRight, SizeTop, SizeBottom, SizeLeft, SizeRight, SizeInput })
        {
            // Every handle shares the same three handlers and passes itself in, so one move method
            // can tell edges, corners and the prompt splitter apart.
            sizeHandle.MouseLeftButtonDown += (sender, e) => SizeHandleMouseDown(sizeHandle, e);
            sizeHandle.MouseLeftButtonUp += (_, _) =>
            {
                SizeHandleMouseUp(sizeHandle);
                SetMenuHeight(viewModel);
            };
            sizeHandle.MouseMove += (sender, e) => SizeHandleMouseMove(sizeHandle, e);
        }
        // Starting value for the upper limit on browser height when the prompt splitter is
        // dragged.
        resizeUserBrowserHeight = BrowserBorder.Height;
    }

    #region Window resizing

    /// <summary>
    /// Resize state captured on mouse down; each move is measured against these start values rather
    /// than the previous move.
    /// </summary>
    private bool resizing;
    private WpfPoint resizeStartPoint;
    private Rectangle resizeStartLocation;
    private double resizeStartBrowserHeight;
    private double resizeUserBrowserHeight;
    private double resizeStartInputHeight;

    /// <summary>
    /// Capturing the mouse keeps move events arriving even when the pointer leaves the small
    /// handle.
    /// </summary>
    private void SizeHandleMouseDown(UIElement sizeHandle, MouseButtonEventArgs e)
    {
        resizing = true;
        resizeStartPoint = PointToScreen(e.GetPosition(this));
        resizeStartInputHeight = Input.Height;

        sizeHandle.CaptureMouse();
        resizeStartLocation = new Rectangle((int)Left, (int)Top, (int)Width, (int)Height);
        resizeStartBrowserHeight = BrowserBorder.Height;
    }

    private void SizeHandleMouseUp(UIElement sizeHandle)
    {
        resizing = false;
        sizeHandle.ReleaseMouseCapture();
    }

    private void SizeHandleMouseMove(UIElement sizeHandle, MouseEventArgs e)
    {
        if (!resizing)
        {
            return;
        }

        // The update is queued at Render priority, and dispatcher processing is suspended while
        // sizes change so no nested dispatching runs mid-update.
        Dispatcher.BeginInvoke(new Action(() =>
            {
                using (Dispatcher.DisableProcessing())
                {
                    var resizingWest = sizeHandle == SizeTopLeft || sizeHandle == SizeBottomLeft || sizeHandle == SizeLeft;
                    var resizingSouth = sizeHandle == SizeBottomLeft || sizeHandle == SizeBottomRight || sizeHandle == SizeBottom;
                    var resizingHorizontal = sizeHandle != SizeTop && sizeHandle != SizeBottom && sizeHandle != SizeInput;
                    var resizingVertical = sizeHandle != SizeLeft && sizeHandle != SizeRight && sizeHandle != SizeInput;
                    var delta = PointToScreen(e.GetPosition(this)) - resizeStartPoint;
                    if (resizingHorizontal)
                    {
                        if (resizingWest)
                        {
                            // A west edge moves Left by the same amount the width changes, so the
                            // right edge stays put: width 600 at Left 100 dragged by -50 becomes
                            // width 650 at Left 50. A drag that would go to MinWidth or below is
                            // ignored.
                            var newWidth = resizeStartLocation.Width - delta.X;
                            if (newWidth > MinWidth)
                            {
                                Width = newWidth;
                                Left = resizeStartLocation.Left + delta.X;
                            }
                        }
                        else
                        {
                            Width = Math.Max(MinWidth, resizeStartLocation.Width + delta.X);
                        }
                    }

                    if (resizingVertical)
                    {
                        // Vertical handles resize the browser area rather than the window. A
                        // result under 100 ends the whole update, but any width change made above
                        // has already been applied: a start of 300 with a south delta of -250
                        // gives 50 and is ignored.
                        var newHeight = resizingSouth ? resizeStartBrowserHeight + delta.Y : resizeStartBrowserHeight - delta.Y;
                        if (newHeight < 100)
                        {
                            return;
                        }

                        if (resizingSouth)
                        {
                            BrowserBorder.Height = Math.Max(100, resizeStartBrowserHeight + delta.Y);
                        }
                        else
                        {
                            BrowserBorder.Height = Math.Max(100, resizeStartBrowserHeight - delta.Y);
                            // North handles move Top by the delta so the bottom edge stays fixed.
                            Top = resizeStartLocation.Top + delta.Y;
                        }

                        // Remembers the height chosen with the edge handles as the ceiling for
                        // splitter drags.
                        resizeUserBrowserHeight = BrowserBorder.Height;
                    }

                    if (sizeHandle == SizeInput)
                    {
                        // Dragging the splitter up grows the prompt and shrinks the browser by the
                        // same amount, with a floor of 100 and a ceiling of the user's last
                        // browser height. For example, a prompt of 40 and a browser of 300 dragged
                        // by -60 become 100 and 240.
                        Input.Height = Math.Max(Input.MinHeight, resizeStartInputHeight - delta.Y);
                        BrowserBorder.Height = Math.Min(resizeUserBrowserHeight, Math.Max(100, resizeStartBrowserHeight + delta.Y));
                        PromptTextBox.TextWrapping = Input.Height > Input.MinHeight ? System.Windows.TextWrapping.Wrap : System.Windows.TextWrapping.NoWrap;
                    }
                }
            }),
            DispatcherPriority.Render);
    }

    #endregion

    #region Set the correct max-height for refined or original menu through the view model

    /// <summary>
    /// Caps the menu so it ends 20 units above the bottom of the owner's screen working area. With
    /// a working-area bottom of 1040, Top 200 and the menu 150 below the window top, the cap is
    /// 670. A desired height of 10+300 gives 310, while an unmeasured menu (desired 10) takes the
    /// full 670. The result is never below 35.
    /// </summary>
    private void SetMenuHeight(AiWriterWindowViewModel windowViewModel)
    {
        // Use calculated height of main options menu via ViewModel
        var controlToTop = Options.TransformToAncestor(this)
            .Transform(new WpfPoint(0, 0)).Y;
        // Relies on the owner handle set in ShowWindowAsync to pick the screen.
        var windowBottom = (int)(System.Windows.Forms.Screen.FromHandle(new WindowInteropHelper(this).Owner).WorkingArea.Bottom - Top);
        var desiredMenuHeight = 10 + (windowViewModel.IsOriginalContent
            ? GetOptionsMenuHeight(windowViewModel)
            : GetRefineOptionsMenuHeight(windowViewModel));
        var maximumMenuHeight = windowBottom - controlToTop - 20;
        var unboundedMenuHeight = desiredMenuHeight <= 10 ? maximumMenuHeight : (int)Math.Min(desiredMenuHeight, maximumMenuHeight);
        windowViewModel.MenuHeight = Math.Max((int)unboundedMenuHeight, 35);
    }

    private int GetOptionsMenuHeight(AiWriterWindowViewModel windowViewModel)
    {
        // A zero DesiredSize is not cached, so measuring is retried until layout gives a real
        // height. Whether the empty-content or normal menu is cached depends on
        // InitialContentEmpty at that first nonzero measurement.
        if (optionsMenuHeight == 0)
        {
            optionsMenuHeight = windowViewModel.InitialContentEmpty
                ? (int)EmptyContentOptionsMenu.DesiredSize.Height
                : (int)OptionsMenu.DesiredSize.Height;
        }

        return optionsMenuHeight;
    }

    private int GetRefineOptionsMenuHeight(AiWriterWindowViewModel windowViewModel)
    {
        if (refineOptionsMenuHeight == 0)
        {
            refineOptionsMenuHeight = (int)RefineOptionsMenu.DesiredSize.Height;
        }

        return refineOptionsMenuHeight;
    }

    #endregion

    private void UpdateContent(string html)
    {
        Loggers.AiWriter.LogInformation("UpdateContent() HTML: {SourceHtml}", html ?? String.Empty);
        // A null browser counts as disposed, so content arriving before the browser exists or
        // after it is gone is only logged.
        if (CefBrowser?.IsDisposed ?? true)
        {
            Loggers.AiWriter.LogInformation("UpdateContent Returning!");
            return;
        }

        var escapedHtml = HtmlHelper.EscapeHtmlForDisplay(html);
        Loggers.AiWriter.LogInformation("UpdateContent() Escaped HTML: {EscapedHtml}", escapedHtml);
        // The escaped HTML is placed inside a single-quoted script string that replaces the whole
        // body. The page then scrolls to the bottom so the newest text stays visible.
        CefBrowser.ExecuteScriptAsync($"document.body.innerHTML = '{escapedHtml}'");
        CefBrowser.ExecuteScriptAsync("window.scrollTo(0,document.body.scrollHeight)");
    }

    private void CefBrowser_OnIsBrowserInitializedChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (!CefBrowser.IsBrowserInitialized)
        {
            Loggers.AiWriter.LogInformation("CefBrowser_OnIsBrowserInitializedChanged Returning!");
            return;
        }

        Loggers.AiWriter.LogInformation("CefBrowser_OnIsBrowserInitializedChanged Loading initial HTML");
        // The request, context-menu and keyboard handlers are installed only once the browser
        // reports it is initialized.
        CefBrowser.RequestHandler = new AiWriterRequestHandler();
        CefBrowser.MenuHandler = GetMenuHandler(CefBrowser);
        CefBrowser.KeyboardHandler = new CustomKeysHandler(
            (AiWriterWindowViewModel)DataContext);
        // The handler is declared as null first so the lambda can refer to itself and unsubscribe
        // after its first main-frame load.
        EventHandler<FrameLoadEndEventArgs> onInitialLoadEnd = null;
        onInitialLoadEnd = (_, args) =>
        {
            // Sub-frame loads are skipped and leave the handler subscribed.
            if (!args.Frame.IsMain)
            {
                return;
            }

            CefBrowser.FrameLoadEnd -= onInitialLoadEnd;
            // Content that changed before the browser was ready was skipped by UpdateContent, so
            // the saved initial content is written once the initial HTML has loaded.
            UpdateContent(initialContent);
        };
        CefBrowser.FrameLoadEnd += onInitialLoadEnd;
        // The page starts with an empty body and forced styles. Its content arrives only through
        // UpdateContent.
        CefBrowser.LoadHtml(
            "<html><head><style> * {\r\n" +
            "color: black !important;\r\n" +
            "background-color: white !important;\r\n" +
            "font-family: 'Open Sans', 'Segoe UI', Helvetica, Arial, sans-serif;\r\n" +
            "font-size: 12pt !important;\r\n" +
            "ul, ol {\r\n" +
            "list-style-position: inside;\r\n" +
            "padding: 0;\r\n" +
            "margin: 0;\r\n" +
            "}\r\n" +
            "}</style></head><body></body></html>",
            encode: false);
    }

    private IContextMenuHandler GetMenuHandler(IWebBrowser chromiumWebBrowser) => new DisabledContextMenuHandler();

    /// <summary>
    /// Keyboard handler that sends copy shortcuts in the browser to the view model's copy command.
    /// </summary>
    private sealed class CustomKeysHandler : IKeyboardHandler
    {
        private readonly AiWriterWindowViewModel viewModel;
        public CustomKeysHandler(AiWriterWindowViewModel viewModel) => this.viewModel = viewModel;

        public bool OnPreKeyEvent(IWebBrowser chromiumWebBrowser, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode, CefEventFlags modifiers, bool isSystemKey, ref bool isKeyboardShortcut)
        {
            // Key code 67 pressed with Control runs the view model's copy command, and returning
            // true keeps the browser's own handling from also running.
            if (windowsKeyCode == 67 && modifiers.HasFlag(CefEventFlags.ControlDown))
            {
                viewModel.CopyCommand.Execute(null);
                return true; // stop default behaviour
            }

            return false;
        }

        /// <summary>
        /// Returning false leaves every other key event to the browser's default handling.
        /// </summary>
        public bool OnKeyEvent(IWebBrowser chromiumWebBrowser, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode, CefEventFlags modifiers, bool isSystemKey)
        {
            return false;
        }
    }
}
