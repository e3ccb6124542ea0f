/*
 * Shows a modeless WPF feedback window owned by a WinForms form, a raw window handle or a WPF
 * element's window, and builds its reason radio buttons from a FeedbackViewModel. Each static Show
 * method picks a positioning strategy and stores it in reposition, which runs when the window
 * loads, again after a main-thread yield, and on every size change. The window cancels itself on
 * mouse presses outside it, seen by a WinForms message filter, on deactivation to another window
 * of this process, and when the project scope event reports leaving scope. DeliveredResult is the
 * shared guard that keeps onClosed from being invoked more than once, whichever of these paths
 * fires first.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Reactive.Disposables;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using Application = System.Windows.Application;
using Binding = System.Windows.Data.Binding;
using MessageBox = System.Windows.MessageBox;
using Point = System.Windows.Point;
using Rectangle = System.Drawing.Rectangle;
using IMessageFilter = System.Windows.Forms.IMessageFilter;
using Message = System.Windows.Forms.Message;
using DragEventArgs = System.Windows.DragEventArgs;
using Brush = System.Windows.Media.Brush;
using RadioButton = System.Windows.Controls.RadioButton;
using Zaldaren.Configuration;
using Zaldaren.Windows.Forms.Forms;
using Autofac;
using Microsoft.VisualStudio.Threading;
using Zaldaren.Runtime.InteropServices;
using Color = System.Drawing.Color;
using Size = System.Windows.Size;
using WinForms = System.Windows.Forms;

namespace Zaldaren.Wpf.Feedback
{
    public sealed partial class FeedbackDialog : System.Windows.Window, WinForms.IMessageFilter
    {
        /// <summary>
        /// Null until a result has been delivered; CloseWithResult and DeliverCancelledIfNeeded
        /// both check it, and UpdatePosition and the delayed load work skip their work once it is
        /// set.
        /// </summary>
        public FeedbackResult DeliveredResult { get; private set; }

        /// <summary>
        /// The card margins move the window past the anchor edge by 24 before clamping in
        /// PositionAtAnchorPoint and PlaceBelow, and AnchorGap leaves 4 units between the anchor
        /// and the window in PlaceBelow.
        /// </summary>
        private const double CardMarginRight = 24;
        private const double CardMarginBottom = 24;
        private const double CardMarginTop = 24;
        private const double AnchorGap = 4;

        /// <summary>
        /// Length of the fade-in and of the animated close; every static Show method overrides it
        /// with 150.
        /// </summary>
        private int animationDuration = 200;
        /// <summary>
        /// Set by the Learn more click so that the single deactivation that follows does not cancel
        /// the dialog; OnDeactivated clears it again.
        /// </summary>
        private bool suppressNextDeactivation;
        private bool useAnimation;
        /// <summary>
        /// Only ShowAtPoint sets this, and it controls both adding WndProcHook in
        /// OnSourceInitialized and removing it in OnClosed.
        /// </summary>
        private bool addWndProcHook;
        /// <summary>
        /// Positioning strategy chosen by the Show method that created the dialog; while it is
        /// null, the load and size-change handlers leave the position alone.
        /// </summary>
        private Action reposition;
        private HwndSource hwndSource;
        private System.Drawing.Point anchorScreenPoint;
        private System.Windows.FrameworkElement anchorElement;

        private readonly Action<FeedbackResult> onClosed;
        private readonly JoinableTaskFactory jtf;
        private readonly IProjectScopeCoordinator projectScopeCoordinator;

        /// <summary>
        /// Both Loaded handlers run in subscription order, so OnLoaded positions and activates the
        /// window before RebuildOptions adds the radio buttons; the size change caused by the new
        /// buttons then repositions through OnPositioningSizeChanged.
        /// </summary>
        private FeedbackDialog(FeedbackConfig config, Action<FeedbackResult> onClosed)
        {
            this.onClosed = onClosed;
            FeedbackViewModel viewModel = new FeedbackViewModel(config);
            this.DataContext = viewModel;
            // Submit and Close commands in the view model both end here, so closing from buttons
            // goes through the same single-delivery path as outside clicks.
            viewModel.CloseRequested += (_, result) => CloseWithResult(result);
            viewModel.LearnMoreClicked += (_, _) => suppressNextDeactivation = true;
            this.Deactivated += OnDeactivated;
            InitializeComponent();
            // The epoch subscription made here is removed in OnClosed, so a closed dialog no
            // longer reacts to scope changes.
            projectScopeCoordinator = ContainerFactoryBase.Container.Resolve<IProjectScopeCoordinator>();
            this.jtf = ContainerFactoryBase.Container.Resolve<JoinableTaskFactory>();
            this.projectScopeCoordinator.ProjectEpochChanged += OnProjectEpochChanged;
            this.Title = config.Title;
            AutomationProperties.SetName(this, config.Title);
            this.Loaded += OnLoaded;
            this.Loaded += (_, _) => RebuildOptions();

        }

        /// <summary>
        /// With no current main form, the callback receives Cancelled at once and no window is
        /// created.
        /// </summary>
        public static void Show(FeedbackConfig config, Action<FeedbackResult> onClosed)
        {
            Zaldaren.Windows.Forms.Forms.MainFormBase form = MainFormBase.Current;
            if (form == null)
            {
                onClosed?.Invoke(FeedbackResult.Cancelled);
                return;
            }

            FeedbackDialog dialog = new FeedbackDialog(config, onClosed)
            {
                useAnimation = true,
                animationDuration = 150,
                Margin = new Thickness(0, 0, 8, 38),
            };
            dialog.reposition = () => dialog.PositionAtMainFormCorner(form);

            dialog.ShowModeless(form.Handle);
        }

        /// <summary>
        /// Returns the dialog so the caller can move it with UpdatePosition or close it with
        /// Cancel; this is the only variant that installs the key hook.
        /// </summary>
        public static FeedbackDialog ShowAtPoint(
            FeedbackConfig config,
            System.Drawing.Point anchorScreenPoint,
            IntPtr ownerHandle,
            Action<FeedbackResult> onClosed)
        {
            FeedbackDialog dialog = new FeedbackDialog(config, onClosed)
            {
                addWndProcHook = true,
                useAnimation = true,
                animationDuration = 150,
                WindowStartupLocation = WindowStartupLocation.Manual,
                anchorScreenPoint = anchorScreenPoint,
            };
            dialog.reposition = dialog.PositionAtAnchorPoint;
            dialog.ShowModeless(ownerHandle);
            return dialog;
        }

        public static FeedbackDialog ShowBelow(
            FeedbackConfig config,
            System.Windows.FrameworkElement anchor,
            Action<FeedbackResult> onClosed)
        {
            // A null anchor, or an anchor that is not inside any window, leads to an immediate
            // Cancelled result and a null return.
            System.Windows.Window ownerWindow = anchor == null ? null : System.Windows.Window.GetWindow(anchor);
            if (ownerWindow == null)
            {
                onClosed?.Invoke(FeedbackResult.Cancelled);
                return null;
            }

            FeedbackDialog dialog = new FeedbackDialog(config, onClosed)
            {
                useAnimation = true,
                animationDuration = 150,
                WindowStartupLocation = WindowStartupLocation.Manual,
                anchorElement = anchor,
            };
            dialog.reposition = dialog.PositionBelowAnchorElement;
            dialog.ShowModeless(new WindowInteropHelper(ownerWindow).Handle);
            return dialog;
        }

        /// <summary>
        /// Ignored once a result exists, and it always places the window by the anchor point,
        /// whichever strategy reposition holds.
        /// </summary>
        public void UpdatePosition(System.Drawing.Point newAnchorScreenPoint)
        {
            if (DeliveredResult != null)
            {
                return;
            }

            anchorScreenPoint = newAnchorScreenPoint;
            PositionAtAnchorPoint();
        }

        public void Cancel()
        {
            CloseWithResult(FeedbackResult.Cancelled);
        }

        /// <summary>
        /// Runs for messages in the WinForms message loop before they are dispatched; a mouse press
        /// on any window outside the dialog's parent chain cancels it, and returning false still
        /// lets that click reach its target.
        /// </summary>
        public bool PreFilterMessage(ref Message message)
        {
            if (DeliveredResult == null && IsMouseButtonDownMessage(message.Msg) && !IsDialogWindow(message.HWnd))
            {
                Cancel();
            }
            return false;
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            // Without an HwndSource, hwndSource stays null and IsDialogWindow then matches no
            // window, so every mouse press counts as outside.
            if (!(PresentationSource.FromVisual(this) is HwndSource source))
            {
                return;
            }

            this.hwndSource = source;
            if (this.addWndProcHook)
            {
                this.hwndSource.AddHook(this.WndProcHook);
            }
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            if (e.Cancel)
            {
                return;
            }

            // A close that did not come through CloseWithResult, such as a system close, is
            // cancelled and rerouted so that Cancelled is delivered and the animated close runs;
            // the second close attempt then finds DeliveredResult set.
            if (this.useAnimation && DeliveredResult == null)
            {
                e.Cancel = true;
                CloseWithResult(FeedbackResult.Cancelled);
                return;
            }

            // Without animation the close proceeds here, and Cancelled is delivered first if no
            // result exists yet.
            DeliverCancelledIfNeeded();
        }

        /// <summary>
        /// Detaches every subscription and the message filter so the closed window no longer reacts
        /// to size changes, scope changes or clicks, and delivers Cancelled as a last fallback if
        /// no result has been set.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            this.Loaded -= this.OnLoaded;
            this.SizeChanged -= this.OnPositioningSizeChanged;
            this.Deactivated -= this.OnDeactivated;
            projectScopeCoordinator.ProjectEpochChanged -= OnProjectEpochChanged;
            WinForms.Application.RemoveMessageFilter(this);
            DeliverCancelledIfNeeded();

            base.OnClosed(e);
            // The hook is removed only when it was added, which matches the condition in
            // OnSourceInitialized.
            if (this.addWndProcHook)
            {
                this.hwndSource?.RemoveHook(this.WndProcHook);
            }
            this.hwndSource = null;
        }

        /// <summary>
        /// Recreates all radio buttons from scratch; if DataContext is not a FeedbackViewModel, the
        /// panel is left empty.
        /// </summary>
        private void RebuildOptions()
        {
            OptionsPanel.Children.Clear();
            if (!(DataContext is FeedbackViewModel viewModel))
            {
                return;
            }

            Style optionStyle = (Style)FindResource("FeedbackReasonRadioButtonStyle");
            foreach (FeedbackOption option in viewModel.Options)
            {
                RadioButton radioButton = new RadioButton
                {
                    Style = optionStyle,
                    Content = this.CreateOptionContent(option),
                };
                // When the content is a two-line panel, Text becomes the automation name and Note
                // the help text, so assistive tools still read a plain label.
                if (!string.IsNullOrEmpty(option.Note))
                {
                    AutomationProperties.SetName(radioButton, option.Text);
                    AutomationProperties.SetHelpText(radioButton, option.Note);
                }
                // The two-way binding pushes the check state into FeedbackOption.IsSelected, which
                // the view model watches to set SelectedOption; WPF groups radio buttons that
                // share a parent, so checking one clears the others and their IsSelected values.
                radioButton.SetBinding(ToggleButton.IsCheckedProperty, new Binding(nameof(FeedbackOption.IsSelected))
                {
                    Source = option,
                    Mode = System.Windows.Data.BindingMode.TwoWay
                });
                OptionsPanel.Children.Add(radioButton);
            }
        }

        /// <summary>
        /// Options without a note show their text directly; options with a note get the text above
        /// a smaller, wrapping grey note.
        /// </summary>
        private object CreateOptionContent(FeedbackOption option)
        {
            if (string.IsNullOrEmpty(option.Note))
            {
                return option.Text;
            }

            return new StackPanel
            {
                Children =
                {
                    new TextBlock { Text = option.Text },
                    new TextBlock
                    {
                        Text = option.Note,
                        FontSize = 10,
                        Foreground = (Brush)FindResource("LightGrayTextBrush"),
                        TextWrapping = TextWrapping.Wrap
                    }
                }
            };
        }

        /// <summary>
        /// The Win32 owner is set only for a non-zero handle, and EnableModelessKeyboardInterop
        /// lets this WPF window receive keyboard input while a WinForms message loop runs. The
        /// message filter is added only when the window actually became visible.
        /// </summary>
        private void ShowModeless(IntPtr ownerHandle)
        {
            if (ownerHandle != IntPtr.Zero)
            {
                WindowInteropHelper owner = new WindowInteropHelper(this);
                owner.Owner = ownerHandle;
            }

            ElementHost.EnableModelessKeyboardInterop(this);
            // Subscribed before Show so that the first layout pass already triggers repositioning.
            this.SizeChanged += this.OnPositioningSizeChanged;
            if (this.useAnimation)
            {
                // Prepared before Show so that the fade-in in OnLoaded starts from the prepared
                // state.
                WindowFadeAnimationExtensions.PrepareForFadeAnimation(this);
            }
            base.Show();
            if (this.IsVisible)
            {
                WinForms.Application.AddMessageFilter(this);
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            this.reposition?.Invoke();
            this.Activate();
            // The second positioning pass runs after yielding once on the main thread; if a result
            // was already delivered by then, the fade-in and focus move are skipped.
            this.jtf.RunAsync(async () =>
            {
                await this.jtf.SwitchToMainThreadAsync();
                await System.Threading.Tasks.Task.Yield();
                if (this.DeliveredResult != null)
                {
                    return;
                }
                
                this.reposition?.Invoke();
                if (this.useAnimation)
                {
                    this.AnimateOpacityIn(this.animationDuration);
                }
                this.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
            }).Forget();
        }

        private void OnPositioningSizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.reposition?.Invoke();
        }

        /// <summary>
        /// Example: an anchor at (500, 400) with a 300 by 200 window gives left 500 - 300 + 24 =
        /// 224 and top 400 - 200 + 24 = 224, which is then clamped into the working area of the
        /// monitor that contains the anchor.
        /// </summary>
        private void PositionAtAnchorPoint()
        {
            if (!this.IsLoaded)
            {
                return;
            }

            double left = this.anchorScreenPoint.X - this.ActualWidth + CardMarginRight;
            double top = this.anchorScreenPoint.Y - this.ActualHeight + CardMarginBottom;
            Rectangle workArea = Screen.FromPoint(this.anchorScreenPoint).WorkingArea;

            left = Math.Max(workArea.Left, Math.Min(left, workArea.Right - this.ActualWidth));
            top = Math.Max(workArea.Top, Math.Min(top, workArea.Bottom - this.ActualHeight));

            this.Left = left;
            this.Top = top;
        }

        private void PositionBelowAnchorElement()
        {
            // Does nothing before load, or while the anchor element is not attached to a
            // presentation source with a composition target.
            if (!this.IsLoaded || PresentationSource.FromVisual(this.anchorElement) is not { CompositionTarget: { } target })
            {
                return;
            }

            Matrix toDevice = target.TransformToDevice;
            Matrix fromDevice = target.TransformFromDevice;

            // PointToScreen returns device pixels, so fromDevice converts the anchor's right edge
            // to device-independent units for PlaceBelow.
            Point topRight = fromDevice.Transform(
                this.anchorElement.PointToScreen(new Point(this.anchorElement.ActualWidth, 0)));
            Point bottomRight = fromDevice.Transform(
                this.anchorElement.PointToScreen(new Point(this.anchorElement.ActualWidth, this.anchorElement.ActualHeight)));
            // The bottom-right corner is converted back to device pixels only to pick the monitor
            // with Screen.FromPoint; the work area is then converted so that every PlaceBelow
            // argument uses the same units.
            Point bottomRightDevice = toDevice.Transform(bottomRight);
            Rectangle workArea = Screen.FromPoint(new System.Drawing.Point((int)bottomRightDevice.X, (int)bottomRightDevice.Y)).WorkingArea;
            Point workAreaTopLeft = fromDevice.Transform(new Point(workArea.Left, workArea.Top));
            Point workAreaBottomRight = fromDevice.Transform(new Point(workArea.Right, workArea.Bottom));

            Point position = PlaceBelow(
                new Rect(topRight, bottomRight),
                new Size(this.ActualWidth, this.ActualHeight),
                new Rect(workAreaTopLeft, workAreaBottomRight));
            this.Left = position.X;
            this.Top = position.Y;
        }

        /// <summary>
        /// Example: anchor right 300, top 50, bottom 80, window 200 by 150, work area from (0, 0)
        /// to (1000, 600) gives left 300 - 200 + 24 = 124 and top 80 + 4 - 24 = 60. Since 60 + 150
        /// fits within 600, the window stays below the anchor.
        /// </summary>
        internal static Point PlaceBelow(Rect anchor, Size window, Rect workArea)
        {
            double left = anchor.Right - window.Width + CardMarginRight;
            double top = anchor.Bottom + AnchorGap - CardMarginBottom;
            // If the work area's bottom were 180 instead, 210 > 180 flips the window above: top =
            // 50 - 4 - 150 + 24 = -80, which the clamp below raises to 0.
            if (top + window.Height > workArea.Bottom)
            {
                top = anchor.Top - AnchorGap - window.Height + CardMarginBottom;
            }

            // The upper bound is applied first and the lower bound second, so a window larger than
            // the work area aligns with its left or top edge.
            return new Point(
                Math.Max(workArea.Left, Math.Min(left, workArea.Right - window.Width)),
                Math.Max(workArea.Top, Math.Min(top, workArea.Bottom - window.Height)));
        }

        /// <summary>
        /// Example: client bottom-right at screen (1200, 800) with a 300 by 200 window and Margin 8
        /// and 38 gives Left 1200 - 300 - 8 = 892 and Top 800 - 200 - 38 = 562.
        /// </summary>
        private void PositionAtMainFormCorner(WinForms.Form form)
        {
            if (!this.IsLoaded)
            {
                return;
            }

            System.Drawing.Point bottomRightDevice = form.PointToScreen(new System.Drawing.Point(form.ClientSize.Width, form.ClientSize.Height));
            this.Left = bottomRightDevice.X - this.ActualWidth - this.Margin.Right;
            this.Top = bottomRightDevice.Y - this.ActualHeight - this.Margin.Bottom;
        }

        /// <summary>
        /// For one specific message and key code, moves focus to the next element, or to the
        /// previous one when either Shift key is down, and marks the message handled so it goes no
        /// further; all other messages pass through.
        /// </summary>
        private IntPtr WndProcHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg != 0x0100 || wParam.ToInt32() != 0x09)
            {
                return IntPtr.Zero;
            }

            FocusNavigationDirection direction = Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift)
                ? FocusNavigationDirection.Previous
                : FocusNavigationDirection.Next;
            this.MoveFocus(new TraversalRequest(direction));
            handled = true;
            return IntPtr.Zero;
        }

        /// <summary>
        /// Only an event that reports leaving the project scope closes the dialog; the cancel is
        /// posted to the main thread after a yield, and it does nothing if a result already exists.
        /// </summary>
        private void OnProjectEpochChanged(object sender, ProjectEpochChangedEventArgs e)
        {
            if (e.IsInProjectScope)
            {
                return;
            }
            
            this.jtf.RunAsync(async () =>
            {
                await this.jtf.SwitchToMainThreadAsync();
                await System.Threading.Tasks.Task.Yield();
                this.Cancel();
            }).Forget();
        }

        /// <summary>
        /// If the foreground window belongs to another process, or there is none, the dialog stays
        /// open; only a switch to another window of this process cancels it.
        /// </summary>
        private void OnDeactivated(object sender, EventArgs e)
        {
            if (this.suppressNextDeactivation)
            {
                this.suppressNextDeactivation = false;
                return;
            }

            if (!IsForegroundWindowInThisProcess())
            {
                return;
            }

            this.CloseWithResult(FeedbackResult.Cancelled);
        }

        /// <summary>
        /// The result is stored and the callback invoked before the window starts closing, so a
        /// second request, from OnClosing or elsewhere, returns early.
        /// </summary>
        private void CloseWithResult(FeedbackResult result)
        {
            if (this.DeliveredResult != null)
            {
                return;
            }

            this.DeliveredResult = result;
            this.onClosed?.Invoke(result);

            if (this.useAnimation)
            {
                this.CloseNicely(this.animationDuration);
            }
            else
            {
                this.Close();
            }
        }

        private void DeliverCancelledIfNeeded()
        {
            if (this.DeliveredResult != null)
            {
                return;
            }

            this.DeliveredResult = FeedbackResult.Cancelled;
            this.onClosed?.Invoke(FeedbackResult.Cancelled);
        }

        /// <summary>
        /// Walks the parent chain of the clicked window with GetParent until it reaches zero, so
        /// clicks on the dialog or on any child window of it count as inside.
        /// </summary>
        private bool IsDialogWindow(IntPtr windowHandle)
        {
            IntPtr dialogHandle = this.hwndSource?.Handle ?? IntPtr.Zero;
            for (IntPtr current = windowHandle; current != IntPtr.Zero; current = user32.GetParent(current))
            {
                if (current == dialogHandle)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True for presses of the left, right, middle or extra mouse buttons, in both client and
        /// non-client areas.
        /// </summary>
        private static bool IsMouseButtonDownMessage(int message)
        {
            switch ((Messages)message)
            {
                case Messages.WM_LBUTTONDOWN:
                case Messages.WM_RBUTTONDOWN:
                case Messages.WM_MBUTTONDOWN:
                case Messages.WM_XBUTTONDOWN:
                case Messages.WM_NCLBUTTONDOWN:
                case Messages.WM_NCRBUTTONDOWN:
                case Messages.WM_NCMBUTTONDOWN:
                case Messages.WM_NCXBUTTONDOWN:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Compares the process that owns the foreground window with the current process; the
        /// Process object is disposed after its Id is read.
        /// </summary>
        private static bool IsForegroundWindowInThisProcess()
        {
            IntPtr foregroundWindow = user32.GetForegroundWindow();
            if (foregroundWindow == IntPtr.Zero)
            {
                return false;
            }

            _ = user32.GetWindowThreadProcessId(foregroundWindow, out uint processId);
            using (Process current = Process.GetCurrentProcess())
            {
                return processId == current.Id;
            }
        }
    }
}
