/*
 * Hooks WPF windows once Register has run. A class-level Loaded handler attaches one tracker per
 * window through an attached property. The tracker opens a session when the window becomes visible
 * and closes it when a non-modal window hides or when the window closes. It uses WM_SHOWWINDOW
 * messages to skip visibility changes caused by the owner.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Interop;
using System.Threading;

namespace Zaldaren.Dialogs {
    public static class WpfDialogLifecycleHook {
        /// <summary>
        /// Storing the tracker on the window marks it as hooked, so a repeated Loaded event adds no
        /// second tracker.
        /// </summary>
        private static readonly DependencyProperty TrackerProperty = DependencyProperty.RegisterAttached(
            "DialogLifecycleTracker", typeof(WindowTracker), typeof(WpfDialogLifecycleHook));

        /// <summary>
        /// Reads a non-public Window field to learn whether ShowDialog opened the window. This may
        /// be null, and IsShowingAsDialog handles that case.
        /// </summary>
        private static readonly FieldInfo ShowingAsDialogField = typeof(Window).GetField("_showingAsDialog", BindingFlags.Instance | BindingFlags.NonPublic);
        private static int isRegistered;

        public static void Register() {
            if (Interlocked.Exchange(ref isRegistered, 1) != 0)
                return;

            EventManager.RegisterClassHandler(typeof(Window), FrameworkElement.LoadedEvent, new RoutedEventHandler(OnWindowLoaded));
        }

        private static void OnWindowLoaded(object sender, RoutedEventArgs e) {
            // Skips senders that are not windows, windows that are already tracked, and ignored
            // types.
            if (sender is not Window window || window.GetValue(TrackerProperty) != null || DialogAnalyticsIgnoreAttribute.IsIgnored(window.GetType()))
                return;

            window.SetValue(TrackerProperty, new WindowTracker(window));
        }

        /// <summary>
        /// Without the field, falls back to whether the calling thread is currently modal.
        /// </summary>
        private static bool IsShowingAsDialog(Window window) =>
            ShowingAsDialogField is { } field
                ? (bool)field.GetValue(window)
                : System.Windows.Interop.ComponentDispatcher.IsThreadModal;

        /// <summary>
        /// true maps to Ok, false to Cancel, and null, meaning no DialogResult was set, to None.
        /// </summary>
        private static DialogLifecycleResult ToLifecycleResult(bool? dialogResult) =>
            dialogResult.HasValue
                ? dialogResult.GetValueOrDefault() ? DialogLifecycleResult.Ok : DialogLifecycleResult.Cancel
                : DialogLifecycleResult.None;

        private sealed class WindowTracker {
            private const int SwParentClosing = 1;
            private const int SwParentOpening = 3;

            private readonly Window window;
            private readonly HwndSource hwndSource;
            private DialogLifecycleSession session;
            private bool isModal;
            private bool isShownOrHiddenWithOwner;

            public WindowTracker(Window trackedWindow) {
                window = trackedWindow;
                // A window that is already visible at Loaded starts its session now, because no
                // later change to visible would arrive.
                if (window.IsVisible)
                    BeginSession();

                // If there is no HwndSource, no hook is added, and owner-driven changes count as
                // ordinary ones.
                hwndSource = PresentationSource.FromVisual(window) as HwndSource;
                hwndSource?.AddHook(OnMessage);
                window.IsVisibleChanged += OnIsVisibleChanged;
                window.Closed += OnClosed;
            }

            private IntPtr OnMessage(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled) {
                // lParam 1 or 3 means the owner is being minimized or restored, so the next
                // visibility change is not a real show or hide.
                if (msg == 24) // WM_SHOWWINDOW
                    isShownOrHiddenWithOwner = lParam == new IntPtr(SwParentClosing) || lParam == new IntPtr(SwParentOpening);

                return IntPtr.Zero;
            }

            private void BeginSession() {
                isModal = IsShowingAsDialog(window);
                session = DialogLifecycle.PublishShown(window.GetType(), isModal, DialogUiFramework.Wpf);
            }

            private void EndSession(DialogLifecycleResult result) {
                session?.Close(result);
                session = null;
            }

            private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e) {
                // Consumes the flag on the change it was set for and leaves the session as it is.
                if (isShownOrHiddenWithOwner) {
                    isShownOrHiddenWithOwner = false;
                    return;
                }

                if ((bool)e.NewValue) {
                    if (session == null)
                        BeginSession();

                    return;
                }

                // Non-modal WPF windows can be hidden and reshown repeatedly. Only the
                // final Closed event has a definitive result for that common case.
                if (!isModal)
                    EndSession(DialogLifecycleResult.None);
            }

            /// <summary>
            /// Detaches the handlers added in the constructor, then closes any open session with
            /// the window's DialogResult.
            /// </summary>
            private void OnClosed(object sender, EventArgs e) {
                hwndSource?.RemoveHook(OnMessage);
                window.IsVisibleChanged -= OnIsVisibleChanged;
                window.Closed -= OnClosed;
                EndSession(ToLifecycleResult(window.DialogResult));
            }
        }
    }
}
