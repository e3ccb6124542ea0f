using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes.AiAvatars;
using Zaldaren.Windows.Forms;
using Zaldaren.Wpf.View;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Forms.Integration;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Navigation;
using Point = System.Drawing.Point;
using WpfSize = System.Windows.Size;
using WpfPoint = System.Windows.Point;
using WinFormsForms = Zaldaren.Windows.Forms.Forms;

namespace ElbeLia.Ai.Avatars.View
{
    /// <summary>
    /// Dialog that collects per-generation feedback when a user records a thumbs-down for an AI avatar video.
    /// </summary>
    internal sealed partial class AiAvatarFeedbackDialog : DialogWindow
    {
        /// <summary>
        /// Card margins and overlap offsets shift the dialog so its bottom-right corner sits just
        /// past the anchor point.
        /// </summary>
        private const double CardMarginRight = 24;
        private const double CardMarginBottom = 30;
        private const double AnchorOverlapOffsetRight = 4.0;
        private const double AnchorOverlapOffsetDown = 4.0;

        /// <summary>
        /// At most one feedback dialog is open; opening another closes this one with a null result.
        /// </summary>
        private static AiAvatarFeedbackDialog current;

        private readonly AiAvatarFeedbackDialogViewModel viewModel = new();
        private readonly IAiAvatarShape anchorShape;
        private readonly Action<FeedbackResult> onClosed;
        private Point anchorScreenPoint;
        private HwndSource hwndSource;
        /// <summary>
        /// Guards onClosed so it fires exactly once, whether by submit, cancel or any other close.
        /// </summary>
        private bool resultDelivered;

        private AiAvatarFeedbackDialog(IAiAvatarShape anchorShape, Point anchorScreenPoint, Action<FeedbackResult> onClosed)
        {
            this.anchorShape = anchorShape;
            this.anchorScreenPoint = anchorScreenPoint;
            this.onClosed = onClosed;

            InitializeComponent();
            Style = (Style)FindResource("FramelessDialogWindowStyle");
            DataContext = viewModel;
        }

        /// <summary>
        /// Shows the feedback dialog positioned near <paramref name="anchorScreenPoint"/>.
        /// The dialog auto-positions once it has measured its own size.
        /// </summary>
        /// <param name="anchorScreenPoint">Screen-space position of the thumb icon (from the event payload).</param>
        /// <param name="anchorShape">The shape the feedback is for — stored for reposition tracking.</param>
        /// <param name="onClosed">
        /// Called exactly once when the dialog closes.
        /// Argument <c>null</c> = user cancelled or the dialog was closed otherwise.
        /// Argument non-null = user clicked Submit with a reason selected.
        /// </param>
        public static void Show(
            Point anchorScreenPoint,
            IAiAvatarShape anchorShape,
            Action<FeedbackResult> onClosed)
        {
            // The previous dialog's caller gets null, so its avatar keeps its current feedback
            // state.
            current?.CloseWithResult(null);

            var dlg = new AiAvatarFeedbackDialog(anchorShape, anchorScreenPoint, onClosed);
            current = dlg;

            // Flag the avatar while this dialog is open.
            if (anchorShape is AiAvatarVideo av)
                av.FeedbackDialogOpen = true;

            // Subscribed before showing so Loaded fires into OnLoaded for the first positioning.
            dlg.SubscribeRepositionEvents();

            // Anchor the dialog to the main form so it stays in front of the main window.
            var mainFormHandle = WinFormsForms.MainFormBase.Current?.Handle ?? IntPtr.Zero;
            dlg.ShowModeless(mainFormHandle);
        }

        private void ShowModeless(IntPtr ownerHandle)
        {
            // Set the owner before showing so the dialog is created above the main form.
            if (ownerHandle != IntPtr.Zero)
                new WindowInteropHelper(this).Owner = ownerHandle;

            // Needed for keyboard input in a WPF window shown modeless over a Windows Forms main
            // form.
            ElementHost.EnableModelessKeyboardInterop(this);
            Show();
        }

        private void SubscribeRepositionEvents()
        {
            this.Loaded += OnLoaded;
            this.SizeChanged += OnSizeChanged;

            // Stage/form move subscriptions — dialog is anchored to a shape, not a fixed screen point.
            var stage = BaseCommand.SlideView?.Stage;
            var form = WinFormsForms.MainFormBase.Current;
            var layers = stage?.Layers;

            if (stage is not null)
            {
                stage.SizeChanged += OnReposition;
                stage.Scrolled += OnReposition;
                stage.ZoomChanged += OnReposition;
                stage.Changed += OnReposition;
            }

            if (form is not null)
            {
                form.Move += OnReposition;
                form.Resize += OnReposition;
            }

            ProjectFile.ShapeMoving += OnShapeMove;
            ProjectFile.ShapeMoved += OnShapeMove;

            if (layers is not null)
            {
                layers.SelectionChanged += OnSelectionChanged;
            }

            // Captures the same stage, form and layers that were subscribed, so unsubscribing
            // still works if those change later.
            this.Closed += (_, _) => OnWindowClosed(stage, form, layers);
        }

        /// <summary>
        /// Registers a WndProc hook on the dialog's window that handles the Tab key,
        /// moving focus forward, or backward while Shift is held.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);

            // Tab is handled in a message hook because the modeless window hosted beside Windows
            // Forms does not get it through normal WPF navigation.
            if (PresentationSource.FromVisual(this) is System.Windows.Interop.HwndSource hwndSrc)
            {
                this.hwndSource = hwndSrc;
                hwndSrc.AddHook(this.WndProcHook);
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // Removed after close so the hook does not keep a reference to this window.
            this.hwndSource?.RemoveHook(this.WndProcHook);
            this.hwndSource = null;
        }

        private IntPtr WndProcHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Handle Tab on key-down and move focus manually.
            if (msg == 0x0100 && wParam.ToInt32() == 0x09) // WM_KEYDOWN && Tab
            {
                var direction = System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.LeftShift)
                             || System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.RightShift)
                    ? System.Windows.Input.FocusNavigationDirection.Previous
                    : System.Windows.Input.FocusNavigationDirection.Next;
                this.MoveFocus(new System.Windows.Input.TraversalRequest(direction));
                // Marked handled so the key-down is not processed again after focus was moved
                // here.
                handled = true;
            }

            return IntPtr.Zero;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Position depends on ActualWidth and ActualHeight, which are only known once loaded.
            UpdatePosition(anchorScreenPoint);
            this.Activate();
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
            => UpdatePosition(anchorScreenPoint);

        /// <summary>
        /// Stage, scroll, zoom and form moves all change the shape's screen position, so the anchor
        /// is recomputed from the shape.
        /// </summary>
        private void OnReposition(object sender, EventArgs e)
            => UpdatePositionFromShape();

        private void OnShapeMove(object sender, ShapeMoveEventArgs e)
        {
            if (IsAnchorShapeAffected(e))
            {
                UpdatePositionFromShape();
            }
        }

        private void OnSelectionChanged(object sender, Zaldaren.Drawing.Imaging.LayerSelectionEventArgs e)
        {
            // Deselecting the anchored shape cancels the dialog, delivering null.
            if (anchorShape is Shape s && !s.Selected)
            {
                CloseWithResult(null);
            }
        }

        private void OnWindowClosed(Stage stage, WinFormsForms.MainFormBase form, Zaldaren.Drawing.Imaging.Layers layers)
        {
            // Only clears the static when it still points at this dialog, so a newer dialog set in
            // Show is kept.
            if (current == this)
                current = null;

            // Clear the avatar's open-dialog flag.
            if (anchorShape is AiAvatarVideo av)
                av.FeedbackDialogOpen = false;

            this.Loaded -= OnLoaded;
            this.SizeChanged -= OnSizeChanged;

            if (stage is not null)
            {
                stage.SizeChanged -= OnReposition;
                stage.Scrolled -= OnReposition;
                stage.ZoomChanged -= OnReposition;
                stage.Changed -= OnReposition;
            }

            if (form is not null)
            {
                form.Move -= OnReposition;
                form.Resize -= OnReposition;
            }

            ProjectFile.ShapeMoving -= OnShapeMove;
            ProjectFile.ShapeMoved -= OnShapeMove;

            if (layers is not null)
            {
                layers.SelectionChanged -= OnSelectionChanged;
            }

            // Returns focus to the main form after the dialog goes away.
            form?.Select();

            if (!resultDelivered)
            {
                resultDelivered = true;
                // Covers closes that bypass CloseWithResult, such as the window being closed by
                // the system.
                onClosed?.Invoke(null); // window was closed without a result
            }
        }

        private bool IsAnchorShapeAffected(ShapeMoveEventArgs e)
        {
            var shape = anchorShape as IShape;
            if (shape is null || e.Shapes == null)
            {
                return false;
            }

            // Check anchorShape and all its ancestors.
            IShape current = shape;
            while (current is not null)
            {
                if (e.Shapes.Any(moved => ReferenceEquals(moved, current)))
                {
                    return true;
                }
                current = current.Parent;
            }

            return false;
        }

        private void UpdatePositionFromShape()
        {
            // Prefer the feedback pill's screen position, falling back to the
            // last anchor, so the dialog stays where it is.
            anchorScreenPoint = AiAvatarFeedbackPillRenderer.TryGetFeedbackPillScreenAnchor(anchorShape as AiAvatarVideo)
                ?? anchorScreenPoint;
            UpdatePosition(anchorScreenPoint);
        }

        private void UpdatePosition(Point anchorScreenPoint)
        {
            // Before load the size is zero and the position would be wrong; OnLoaded positions it
            // later.
            if (!IsLoaded) return;

            // Example: anchor X 1000, width 300, gives 1000 - 300 + 24 + 4 = 728.
            double targetLeft = anchorScreenPoint.X - ActualWidth + CardMarginRight + AnchorOverlapOffsetRight;
            double targetTop = anchorScreenPoint.Y - ActualHeight + CardMarginBottom + AnchorOverlapOffsetDown;

            // Clamp to the monitor work area.
            var workArea = System.Windows.Forms.Screen.FromPoint(anchorScreenPoint).WorkingArea;
            // Right and bottom limits are applied first, then left and top, so a dialog larger
            // than the work area aligns to its top-left.
            targetLeft = Math.Max(workArea.Left, Math.Min(targetLeft, workArea.Right - ActualWidth));
            targetTop = Math.Max(workArea.Top, Math.Min(targetTop, workArea.Bottom - ActualHeight));

            Left = targetLeft;
            Top = targetTop;
        }

        /// <summary>
        /// Closes the dialog delivering <paramref name="result"/> to the caller
        /// (null = user cancelled, non-null = submitted).
        /// </summary>
        private void CloseWithResult(FeedbackResult result)
        {
            // A second close after the result was delivered does nothing, so callbacks never fire
            // twice.
            if (resultDelivered) return;

            resultDelivered = true;
            // The callback runs before the window closes, so OnWindowClosed sees resultDelivered
            // set and does not send null.
            onClosed?.Invoke(result);
            base.Close();
        }

        // ------------------------------------------------------------------
        // Event handlers
        // ------------------------------------------------------------------

        private void OnCloseClicked(object sender, RoutedEventArgs e)
        {
            CloseWithResult(null);
        }

        private void OnSubmitClicked(object sender, RoutedEventArgs e)
        {
            // Submit without a chosen reason is ignored and the dialog stays open.
            if (viewModel.SelectedReason is null)
                return;

            CloseWithResult(new FeedbackResult(
                viewModel.SelectedReason.ReasonKey,
                viewModel.DetailText?.Trim() ?? string.Empty,
                viewModel.HasContactConsent));
        }

        private void OnReasonSelected(object sender, RoutedEventArgs e)
        {
            // Each RadioButton's Tag is the reasonKey.
            if (sender is System.Windows.Controls.RadioButton rb && rb.Tag is string reasonKey)
            {
                // If no reason has this key the selection becomes null and submit is blocked.
                viewModel.SelectedReason = viewModel.Reasons.FirstOrDefault(r => r.ReasonKey == reasonKey);
            }
        }

        private void OnPrivacyLinkClicked(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri)
                {
                    UseShellExecute = true
                });
            }
            catch
            {
                // Best-effort — ignore if the browser cannot launch.
            }

            // Marked handled so the hyperlink does not also navigate inside the window.
            e.Handled = true;
        }

        // ------------------------------------------------------------------
        // Nested types
        // ------------------------------------------------------------------

        /// <summary>Payload returned to the caller when the user submits feedback.</summary>
        public sealed class FeedbackResult
        {
            /// <summary>Gets the fixed wire key for the selected reason.</summary>
            public string ReasonKey { get; }

            /// <summary>Gets the optional detailed text the user entered (empty string if none).</summary>
            public string DetailText { get; }

            /// <summary>Gets a value indicating whether the user consented to being contacted for follow-up.</summary>
            public bool HasContactConsent { get; }

            public FeedbackResult(string reasonKey, string detailText, bool hasContactConsent)
            {
                ReasonKey = reasonKey;
                DetailText = detailText;
                HasContactConsent = hasContactConsent;
            }
        }
    }
}
