/*
 * Hosts a Chromium browser that loads an HTML video page, drives it through window.video script
 * calls, and receives duration, time and end reports through a JavaScript-bound callback object.
 * The sequence is: once the browser is initialized the page is loaded; when loading finishes the
 * page gets its play-event delay and reset-at-end setting, IsPageLoaded becomes true and
 * PageLoaded fires; only then does LoadVideo do anything; and a duration report raises
 * VideoLoaded. Play, Pause, Seek and Stop keep local flags (IsPlaying, IsStopped, SeekPosition) so
 * CurrentTime can answer without asking the page. Changes to the stored time are pushed through
 * WhenTimeChanged.
 */
using System;
using System.ComponentModel;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using Zaldaren.ClosedCaptionsEditor.Properties;
using Zaldaren.Video.Chromium;
using Zaldaren.Windows.Forms.EmbeddedBrowser;
using Zaldaren.Wpf;
using CefSharp;
using CefSharp.WinForms;
using WinForms = System.Windows.Forms;

namespace Zaldaren.ClosedCaptionsEditor.View
{
    public sealed partial class CefBrowserControl : UserControl, IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// Sent to the page each time it finishes loading.
        /// </summary>
        private const int PlayEventDelayMs = 10;

        /// <summary>
        /// Emits only when the stored time actually changes value.
        /// </summary>
        private readonly Subject<TimeSpan> whenTimeChanged = new Subject<TimeSpan>();
        private WinForms.Form devToolsForm;
        private bool isDevToolsOpen;
        private bool isPlaying;
        private TimeSpan currentTime;

        public CefBrowserControl()
        {
            InitializeComponent();

            IsPageLoaded = false;

            CefBrowser.MenuHandler = new DisabledContextMenuHandler();
            CefBrowser.KeyboardHandler = new CustomKeyboardHandler();
            CefBrowser.RequestHandler = new ChromiumRendererTelemetryHandler(nameof(CefBrowserControl));

            CefBrowser.LifeSpanHandler = CefSharp.WinForms.Handler.LifeSpanHandler.Create().Build();
            // With legacy binding the registered object is bound into the page automatically,
            // without the script having to request it.
            CefBrowser.JavascriptObjectRepository.Settings.LegacyBindingEnabled = true;
            // Of the eight delegates, the first stores the duration in seconds and raises
            // VideoLoaded; the fourth to sixth update CurrentTime; the seventh marks the end of
            // playback; the rest do nothing.
            CefBrowser.JavascriptObjectRepository.Register("VideoEventsCallback",
                new Callback(
                    duration =>
                    {
                        Duration = TimeSpan.FromSeconds(duration);
                        NotifyVideoLoaded();
                    },
                    _ =>
                    {
                    },
                    () =>
                    {
                    },
                    time =>
                    {
                        // Reports arriving while not playing are dropped, so a late report after
                        // Pause cannot move the stored time.
                        if (IsPlaying)
                        {
                            CurrentTime = TimeSpan.FromSeconds(time);
                        }
                    },
                    time =>
                    {
                        CurrentTime = TimeSpan.FromSeconds(time);
                    },
                    time =>
                    {
                        CurrentTime = TimeSpan.FromSeconds(time);
                    },
                    () =>
                    {
                        // Clearing IsStopped too means CurrentTime keeps reporting the last time
                        // instead of zero after playback ends.
                        IsPlaying = false;
                        IsStopped = false;
                        NotifyPlaybackEnded();
                    },
                    _ =>
                    {
                    }));
        }

        public event EventHandler<System.EventArgs> PageLoaded;

        public event EventHandler<System.EventArgs> VideoLoaded;

        public event EventHandler<System.EventArgs> PlaybackEnded;

        public event PropertyChangedEventHandler PropertyChanged;

        public IObservable<TimeSpan> WhenTimeChanged => whenTimeChanged;

        public bool IsPageLoaded { get; private set; }

        public bool IsPlaying
        {
            get => isPlaying;
            set
            {
                isPlaying = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsNotPlaying));
            }
        }

        public bool IsNotPlaying => !IsPlaying;

        public bool IsStopped { get; private set; }

        public TimeSpan? SeekPosition { get; private set; }

        public TimeSpan CurrentTime
        {
            get
            {
                if (IsStopped)
                {
                    return TimeSpan.Zero;
                }

                return SeekPosition ?? currentTime;
            }
            // SeekPosition bypasses this setter, so seeking while paused emits nothing on
            // WhenTimeChanged until the page reports a time.
            private set
            {
                if (value == currentTime)
                {
                    return;
                }

                currentTime = value;
                whenTimeChanged.OnNext(value);
            }
        }

        public TimeSpan Duration { get; private set; }

        /// <summary>
        /// Returning true from RunContextMenu and OnContextMenuCommand tells CefSharp the menu is
        /// handled, so no context menu appears.
        /// </summary>
        private sealed class DisabledContextMenuHandler : IContextMenuHandler
        {
            public void OnBeforeContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame,
                IContextMenuParams parameters, IMenuModel model)
            {
            }

            public bool OnContextMenuCommand(IWebBrowser browserControl, IBrowser browser, IFrame frame,
                IContextMenuParams parameters, CefMenuCommand commandId, CefEventFlags eventFlags)
            {
                return true;
            }

            public void OnContextMenuDismissed(IWebBrowser browserControl, IBrowser browser, IFrame frame)
            {
            }

            public bool RunContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame,
                IContextMenuParams parameters, IMenuModel model, IRunContextMenuCallback callback)
            {
                return true;
            }
        }

        private sealed class CustomKeyboardHandler : CefSharp.Handler.KeyboardHandler
        {
            /// <summary>
            /// Every key event reaching this handler is reported as handled.
            /// </summary>
            protected override bool OnKeyEvent(IWebBrowser chromiumWebBrowser, IBrowser browser, KeyType type,
                int windowsKeyCode, int nativeKeyCode, CefEventFlags modifiers, bool isSystemKey)
            {
                return true;
            }

            /// <summary>
            /// Only F12 is consumed before the page sees it; other keys go on to the page first.
            /// </summary>
            protected override bool OnPreKeyEvent(IWebBrowser chromiumWebBrowser, IBrowser browser, KeyType type,
                int windowsKeyCode, int nativeKeyCode, CefEventFlags modifiers, bool isSystemKey,
                ref bool isKeyboardShortcut)
            {
                //F12 key
                return windowsKeyCode == 123;
            }
        }

        private sealed class CustomRequestHandler : ChromiumRendererTelemetryHandler
        {
            public CustomRequestHandler() : base(nameof(CefBrowserControl) + ".DevTools")
            {
            }

            /// <summary>
            /// In CefSharp, returning true from OnBeforeBrowse cancels the navigation.
            /// </summary>
            protected override bool OnBeforeBrowse(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame,
                IRequest request,
                bool userGesture, bool isRedirect)
            {
                return true;
            }
        }

        public void Dispose()
        {
            // Stop runs first; its scripts are skipped once the browser is disposed, and the
            // browser is disposed only if it is not already.
            Stop();

            if (CefBrowser.IsDisposed == false)
            {
                CefBrowser.Dispose();
            }

            devToolsForm?.Close();
        }

        public void LoadVideo(string path)
        {
            // Ignored until the page has finished loading.
            if (IsPageLoaded == false)
            {
                return;
            }

            // Backslashes are doubled so a Windows path survives the JavaScript string literal,
            // e.g. C:\v\a.mp4 becomes "C:\\v\\a.mp4".
            var script = $"window.video.loadVideo(\"{path.Replace("\\", "\\\\")}\");";
            CefBrowser.ExecuteScriptAsync(script);

            IsPlaying = false;
            SeekPosition = null;
        }

        public void Play()
        {
            IsPlaying = true;
            IsStopped = false;
            // Clearing SeekPosition makes CurrentTime follow the page's reports again.
            SeekPosition = null;
            CefBrowser.ExecuteScriptAsync("window.video.playVideo();");
        }

        public void Pause()
        {
            IsPlaying = false;
            IsStopped = false;
            if (CefBrowser.IsBrowserInitialized && CefBrowser.IsDisposed == false)
            {
                CefBrowser.ExecuteScriptAsync("window.video.pauseVideo();");
            }
        }

        public void Stop()
        {
            Pause();
            Seek(TimeSpan.Zero);
            // Set last because Seek clears IsStopped.
            IsStopped = true;
        }

        public void Seek(TimeSpan time)
        {
            IsStopped = false;
            // SeekPosition is recorded only while paused; while playing, CurrentTime waits for the
            // page to report the new time.
            if (!IsPlaying)
            {
                SeekPosition = time;
            }

            if (CefBrowser.IsBrowserInitialized && CefBrowser.IsDisposed == false)
            {
                // Invariant formatting keeps the decimal point a dot in any culture, e.g. 1.5 s
                // becomes seekVideo(1.5).
                CefBrowser.ExecuteScriptAsync(FormattableString.Invariant($"window.video.seekVideo({time.TotalSeconds});"));
            }
        }

        public void ShowDevTools()
        {
            if (isDevToolsOpen)
            {
                return;
            }

            // Needs a parent Window; the form covers its lower half, e.g. a window at (100, 50)
            // sized 800x600 gives a form at (100, 350) sized 800x300.
            var window = this.FindVisualParent<System.Windows.Window>();
            var x = window.Left;
            var y = window.Top + (window.Height / 2);
            var width =  window.Width;
            var height = window.Height / 2;
            
            var rectangle = new System.Drawing.Rectangle((int)x, (int)y, (int)width, (int)height);

            devToolsForm = new WinForms.Form
            {
                Width = rectangle.Width,
                Height = rectangle.Height,
                StartPosition = WinForms.FormStartPosition.Manual,
                Location = new System.Drawing.Point(rectangle.X, rectangle.Y),
                ShowInTaskbar = true,
                Text = "DevTools",
                Icon = Properties.Resources.ApplicationSubscriptionIcon
            };

            // This replaces the main browser's request handler and is not restored when the form
            // closes.
            CefBrowser.RequestHandler = new CustomRequestHandler();

            // The flag clears on close or when the docked host is disposed, so DevTools can be
            // opened again afterwards.
            devToolsForm.Shown += (_, _) => isDevToolsOpen = true;
            devToolsForm.FormClosed += (_, _) => isDevToolsOpen = false;

            var chromiumHost =
                CefBrowser.ShowDevToolsDocked(devToolsForm, "ChromiumHostControlDevTools",
                    WinForms.DockStyle.Fill);

            chromiumHost.Disposed += (_, _) => isDevToolsOpen = false;

            devToolsForm.Show();
        }

        private void NotifyVideoLoaded()
        {
            OnVideoLoaded(System.EventArgs.Empty);
        }

        private void OnVideoLoaded(System.EventArgs eventArgs)
        {
            EventHandler<System.EventArgs> handler = VideoLoaded;
            handler?.Invoke(this, eventArgs);
        }

        private void NotifyPageLoaded()
        {
            OnPageLoaded(System.EventArgs.Empty);
        }

        private void OnPageLoaded(System.EventArgs eventArgs)
        {
            EventHandler<System.EventArgs> handler = PageLoaded;
            handler?.Invoke(this, eventArgs);
        }

        private void NotifyPlaybackEnded()
        {
            OnPlaybackEnded(System.EventArgs.Empty);
        }

        private void OnPlaybackEnded(System.EventArgs eventArgs)
        {
            EventHandler<System.EventArgs> handler = PlaybackEnded;
            handler?.Invoke(this, eventArgs);
        }

        private void CefBrowser_OnLoadingStateChanged(object sender, LoadingStateChangedEventArgs args)
        {
            // Runs its setup only once loading has finished.
            if (args.IsLoading)
            {
                return;
            }

            CefBrowser.ExecuteScriptAsync(FormattableString.Invariant($"window.video.setPlayEventDelayMs({PlayEventDelayMs})"));
            // false.ToString() gives "False", and lowercasing turns it into the JavaScript literal
            // false.
            CefBrowser.ExecuteScriptAsync(FormattableString.Invariant($"window.video.setResetAtEnd({false.ToString().ToLowerInvariant()});"));
            IsPageLoaded = true;
            NotifyPageLoaded();
        }

        private void CefBrowser_OnIsBrowserInitializedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The page is loaded only after the underlying browser exists, so Load is not called
            // too early.
            if (CefBrowser.IsBrowserInitialized)
            {
                CefBrowser.Load(Contract.HtmlFilePath);
            }
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
