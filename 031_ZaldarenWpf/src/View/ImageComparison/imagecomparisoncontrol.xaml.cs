/*
 * Shows a before image and an after image stacked in one frame, with the after layer clipped to
 * the right of a draggable divider, and lets the user zoom and pan both images together. Changing
 * either image computes a shared frame and the bounds of each image. Zoom, pan, resize and mouse
 * input update fitScale, offset and frameSize, and these paths end in ApplyTransform.
 * ApplyTransform clamps offset, places both images and their backings at the same scale, and then
 * refreshes the zoom buttons and the divider. ZoomLevel changes go through ZoomAround, which keeps
 * the point under zoomFocus, or the viewport centre, fixed on screen.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace Zaldaren.Wpf.View.ImageComparison;

public sealed partial class ImageComparisonControl : UserControl
{
    private const double MinimumZoomLevel = 1;
    private const double MaximumZoomLevel = 8;
    /// <summary>
    /// The margin used when comparing zoom levels, so that floating-point error from wheel zooming
    /// does not skip or repeat a step.
    /// </summary>
    private const double ZoomTolerance = 0.001;
    private const double WheelZoomFactor = 1.1;
    private const double WheelPanFactor = 0.5;
    private const double DividerStep = 0.05;
    private const double FineDividerStep = 0.01;

    /// <summary>
    /// The button and keyboard zoom stops. Its first and last entries equal the minimum and maximum
    /// zoom levels.
    /// </summary>
    private static readonly double[] ZoomSteps = [1, 1.25, 1.5, 2, 3, 4, 6, 8];

    public static readonly DependencyProperty BeforeImageProperty =
        DependencyProperty.Register(nameof(BeforeImage), typeof(ImageSource), typeof(ImageComparisonControl),
            new PropertyMetadata(null, OnBeforeImageChanged));

    public static readonly DependencyProperty AfterImageProperty =
        DependencyProperty.Register(nameof(AfterImage), typeof(ImageSource), typeof(ImageComparisonControl),
            new PropertyMetadata(null, OnAfterImageChanged));

    public static readonly DependencyProperty BeforeLabelProperty =
        DependencyProperty.Register(nameof(BeforeLabel), typeof(string), typeof(ImageComparisonControl),
            new PropertyMetadata(null));

    public static readonly DependencyProperty AfterLabelProperty =
        DependencyProperty.Register(nameof(AfterLabel), typeof(string), typeof(ImageComparisonControl),
            new PropertyMetadata(null));

    /// <summary>
    /// Coerced into 0–1, and each change repositions the divider and the clip.
    /// </summary>
    public static readonly DependencyProperty DividerPositionProperty =
        DependencyProperty.Register(nameof(DividerPosition), typeof(double), typeof(ImageComparisonControl),
            new FrameworkPropertyMetadata(0.5, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                OnDividerPositionChanged, CoerceDividerPosition));

    /// <summary>
    /// ZoomLevel multiplies fitScale: a value of 1 means the whole frame fits the viewport, not
    /// 100% pixels.
    /// </summary>
    public static readonly DependencyProperty ZoomLevelProperty =
        DependencyProperty.Register(nameof(ZoomLevel), typeof(double), typeof(ImageComparisonControl),
            new PropertyMetadata(1.0, OnZoomLevelChanged, CoerceZoomLevel));

    /// <summary>
    /// The scale that fits the whole frame into the viewport.
    /// </summary>
    private double fitScale = 1;
    /// <summary>
    /// The viewport position of the scaled frame's top-left corner.
    /// </summary>
    private Vector offset;
    private bool isPanning;
    private Point panStartPosition;
    private Vector panStartOffset;
    /// <summary>
    /// A viewport point to zoom around. It is non-null only while a Ctrl+wheel zoom is being
    /// applied.
    /// </summary>
    private Point? zoomFocus;
    /// <summary>
    /// The unscaled size that encloses both images; both bounds rectangles are relative to it.
    /// </summary>
    private Size frameSize;
    private Rect beforeBounds;
    private Rect afterBounds;

    private readonly MatrixTransform beforeTransform = new();
    private readonly MatrixTransform afterTransform = new();
    private readonly RectangleGeometry afterClip = new();

    public ImageComparisonControl()
    {
        InitializeComponent();
        BeforeImageElement.RenderTransform = beforeTransform;
        AfterImageElement.RenderTransform = afterTransform;
        AfterLayer.Clip = afterClip;
    }

    public ImageSource? BeforeImage
    {
        get => (ImageSource?)GetValue(BeforeImageProperty);
        set => SetValue(BeforeImageProperty, value);
    }

    public ImageSource? AfterImage
    {
        get => (ImageSource?)GetValue(AfterImageProperty);
        set => SetValue(AfterImageProperty, value);
    }

    public string? BeforeLabel
    {
        get => (string?)GetValue(BeforeLabelProperty);
        set => SetValue(BeforeLabelProperty, value);
    }

    public string? AfterLabel
    {
        get => (string?)GetValue(AfterLabelProperty);
        set => SetValue(AfterLabelProperty, value);
    }

    public double DividerPosition
    {
        get => (double)GetValue(DividerPositionProperty);
        set => SetValue(DividerPositionProperty, value);
    }

    public double ZoomLevel
    {
        get => (double)GetValue(ZoomLevelProperty);
        set => SetValue(ZoomLevelProperty, value);
    }

    public void FocusDivider() => Divider.Focus();

    public bool HandleViewShortcut(KeyEventArgs e)
    {
        // Continues only when Control is the sole modifier, or when the key is OemPlus with
        // exactly Control and Shift, so Ctrl+Shift+OemPlus also zooms in.
        if (Keyboard.Modifiers != ModifierKeys.Control &&
            (e.Key != Key.OemPlus || Keyboard.Modifiers != (ModifierKeys.Control | ModifierKeys.Shift)))
        {
            return false;
        }

        switch (e.Key)
        {
            case Key.Add:
            case Key.OemPlus:
                ZoomIn();
                break;
            case Key.Subtract:
            case Key.OemMinus:
                ZoomOut();
                break;
            case Key.D0:
            case Key.NumPad0:
                ZoomLevel = MinimumZoomLevel;
                break;
            case Key.Left:
                // Pan adds 60 units per press in the given direction to offset, and ApplyTransform
                // then clamps the result.
                Pan(new Vector(1, 0));
                break;
            case Key.Right:
                Pan(new Vector(-1, 0));
                break;
            case Key.Up:
                Pan(new Vector(0, 1));
                break;
            case Key.Down:
                Pan(new Vector(0, -1));
                break;
            default:
                return false;
        }

        e.Handled = true;
        return true;
    }

    private double Scale => fitScale * ZoomLevel;
    private Point ViewportCenter => new(Viewport.ActualWidth / 2, Viewport.ActualHeight / 2);
    private static void OnBeforeImageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) =>
        ((ImageComparisonControl)d).OnImagesChanged();

    private static void OnAfterImageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) =>
        ((ImageComparisonControl)d).OnImagesChanged();

    private static void OnDividerPositionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) =>
        ((ImageComparisonControl)d).UpdateDivider();

    /// <summary>
    /// For example, a Left press at 0.02 with a step of 0.05 gives −0.03, which is stored as 0.
    /// </summary>
    private static object CoerceDividerPosition(DependencyObject d, object value) =>
        Math.Max(0, Math.Min(1, (double)value));

    private static void OnZoomLevelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        ImageComparisonControl control = (ImageComparisonControl)d;
        // Gets the old level so ZoomAround can find which image point sat under the focus before
        // the scale changed.
        control.ZoomAround((double)e.OldValue);
        control.AnnounceZoom();
    }

    private static object CoerceZoomLevel(DependencyObject d, object value) =>
        Math.Max(MinimumZoomLevel, Math.Min(MaximumZoomLevel, (double)value));

    private static double ClampOffset(double value, double contentLength, double viewportLength)
    {
        // Content no larger than the viewport is centred: 300 in 400 gives 50.
        if (contentLength <= viewportLength)
        {
            return (viewportLength - contentLength) / 2;
        }

        // Larger content is held between viewportLength − contentLength and 0, so no gap opens at
        // either edge. For 1000 in 400 the range is −600 to 0.
        return Math.Min(0, Math.Max(viewportLength - contentLength, value));
    }

    private static Rect CenterInFrame(Size frame, Size size) => new(
        new Point((frame.Width - size.Width) / 2, (frame.Height - size.Height) / 2),
        size);

    private void OnImagesChanged()
    {
        ImageSource? before = BeforeImage;
        // Without a usable before image, the previous layout is left as it was.
        if (before is not { Width: > 0, Height: > 0 })
        {
            return;
        }

        Size previousFrameSize = frameSize;
        Size beforeSize = new(before.Width, before.Height);

        // Scale the after-image so that it covers the before-image; the frame
        // encloses both.
        Size afterSize = default;
        ImageSource? after = AfterImage;
        if (after is { Width: > 0, Height: > 0 })
        {
            // Uses the larger ratio so the after image covers the before image. For a 400×300
            // before and a 200×200 after, the scale is max(2, 1.5) = 2, giving 400×400, so the
            // frame is 400×400 and the before image sits at (0, 50).
            double scale = Math.Max(before.Width / after.Width, before.Height / after.Height);
            afterSize = new Size(after.Width * scale, after.Height * scale);
        }

        frameSize = new Size(Math.Max(beforeSize.Width, afterSize.Width),
            Math.Max(beforeSize.Height, afterSize.Height));
        beforeBounds = CenterInFrame(frameSize, beforeSize);
        // When there is no after image, afterSize stays 0×0 and the frame equals the before size.
        afterBounds = CenterInFrame(frameSize, afterSize);

        BeforeImageElement.Width = beforeBounds.Width;
        BeforeImageElement.Height = beforeBounds.Height;
        AfterImageElement.Width = afterBounds.Width;
        AfterImageElement.Height = afterBounds.Height;

        if (frameSize != previousFrameSize)
        {
            // Fit-to-view for the media's aspect ratio. A user-selected
            // before-image candidate deliberately keeps the same zoom and pan.
            fitScale = CalculateFitScale();
            // WPF calls the change callback only when the value differs, so if the level is
            // already 1, nothing happens here. That is why ApplyTransform is called
            // unconditionally below.
            ZoomLevel = MinimumZoomLevel;
        }

        ApplyTransform();
    }

    private void OnViewportSizeChanged(object sender, SizeChangedEventArgs e)
    {
        // Keep the content centred under the viewport by preserving the image
        // point that was at the previous viewport centre.
        Vector focussedPoint = (new Vector(e.PreviousSize.Width / 2, e.PreviousSize.Height / 2) - offset) / Scale;
        fitScale = CalculateFitScale();
        offset = (Vector)ViewportCenter - (focussedPoint * Scale);
        ApplyTransform();
    }

    private void OnViewportMouseDown(object sender, MouseButtonEventArgs e)
    {
        if (e.ChangedButton is not (MouseButton.Left or MouseButton.Middle))
        {
            return;
        }

        // Capturing the mouse keeps move events arriving while the pointer is outside the
        // viewport.
        isPanning = true;
        panStartPosition = e.GetPosition(Viewport);
        panStartOffset = offset;
        Viewport.CaptureMouse();
        e.Handled = true;
    }

    private void OnViewportMouseMove(object sender, MouseEventArgs e)
    {
        if (!isPanning)
        {
            return;
        }

        // Offset follows the total movement since the press rather than summing small deltas, so
        // there is no rounding drift.
        offset = panStartOffset + (e.GetPosition(Viewport) - panStartPosition);
        ApplyTransform();
    }

    private void OnViewportMouseUp(object sender, MouseButtonEventArgs e)
    {
        if (isPanning)
        {
            // Releasing capture raises LostMouseCapture, which is where isPanning is cleared. That
            // handler also ends panning when capture is taken away.
            Viewport.ReleaseMouseCapture();
        }
    }

    private void OnViewportLostMouseCapture(object sender, MouseEventArgs e) => isPanning = false;

    private void OnViewportMouseWheel(object sender, MouseWheelEventArgs e)
    {
        if (Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
        {
            // The focus is set before ZoomLevel changes so ZoomAround keeps the image point under
            // the cursor in place. It is then cleared so other zooms use the centre.
            zoomFocus = e.GetPosition(Viewport);
            // One 120-unit notch multiplies the level by 1.1; −120 divides it by 1.1. Coercion
            // keeps the result between 1 and 8.
            ZoomLevel *= Math.Pow(WheelZoomFactor, e.Delta / 120.0);
            zoomFocus = null;
        }
        else
        {
            // One notch moves 60 units: vertically by default, horizontally with Shift.
            double delta = e.Delta * WheelPanFactor;
            offset += Keyboard.Modifiers.HasFlag(ModifierKeys.Shift)
                ? new Vector(delta, 0)
                : new Vector(0, delta);
            ApplyTransform();
        }

        e.Handled = true;
    }

    private void OnDividerDragDelta(object sender, DragDeltaEventArgs e)
    {
        if (Viewport.ActualWidth > 0)
        {
            // Converts a pixel drag into a fraction of the viewport width. For example, 40 px
            // across 800 px adds 0.05.
            DividerPosition += e.HorizontalChange / Viewport.ActualWidth;
        }
    }

    private void OnDividerKeyDown(object sender, KeyEventArgs e)
    {
        // Shift gives the fine step of 0.01; otherwise each press moves 0.05.
        double step = Keyboard.Modifiers.HasFlag(ModifierKeys.Shift) ? FineDividerStep : DividerStep;
        switch (e.Key)
        {
            case Key.Left:
                DividerPosition -= step;
                break;
            case Key.Right:
                DividerPosition += step;
                break;
            case Key.Home:
                DividerPosition = 0;
                break;
            case Key.End:
                DividerPosition = 1;
                break;
            default:
                return;
        }

        e.Handled = true;
    }

    private void OnZoomInClick(object sender, RoutedEventArgs e) => ZoomIn();

    private void OnZoomOutClick(object sender, RoutedEventArgs e) => ZoomOut();

    /// <summary>
    /// Picks the first stop above the current level, so 1.3 becomes 1.5. At 8 no stop qualifies,
    /// and the level stays at the maximum.
    /// </summary>
    private void ZoomIn() => ZoomLevel = ZoomSteps.Where(step => step > ZoomLevel + ZoomTolerance).DefaultIfEmpty(MaximumZoomLevel).First();

    /// <summary>
    /// Picks the last stop below the current level, so 1.3 becomes 1.25. At 1 it stays at the
    /// minimum.
    /// </summary>
    private void ZoomOut() => ZoomLevel = ZoomSteps.Where(step => step < ZoomLevel - ZoomTolerance).DefaultIfEmpty(MinimumZoomLevel).Last();

    private void Pan(Vector direction)
    {
        offset += direction * 60;
        ApplyTransform();
    }

    private void AnnounceZoom()
    {
        AutomationPeer? peer = UIElementAutomationPeer.FromElement(ZoomText) ??
                               UIElementAutomationPeer.CreatePeerForElement(ZoomText);
        // Raises a live-region event on the zoom text element so that screen readers announce the
        // new level.
        peer?.RaiseAutomationEvent(AutomationEvents.LiveRegionChanged);
    }

    private void ZoomAround(double previousZoomLevel)
    {
        Vector focus = (Vector)(zoomFocus ?? ViewportCenter);
        // The image point under the focus, in unscaled frame coordinates. For example, with
        // fitScale 1, zoom going from 1 to 2, focus (100, 100) and offset 0, the point is (100,
        // 100) and the new offset is (−100, −100).
        Vector focussedPoint = (focus - offset) / (fitScale * previousZoomLevel);
        offset = focus - (focussedPoint * Scale);
        ApplyTransform();
    }

    private double CalculateFitScale()
    {
        if (frameSize.Width <= 0 || frameSize.Height <= 0 || Viewport.ActualWidth <= 0 || Viewport.ActualHeight <= 0)
        {
            // Falls back to 1 until both the frame and the viewport have a size, for example
            // before the first layout pass.
            return MinimumZoomLevel;
        }

        return Math.Min(Viewport.ActualWidth / frameSize.Width, Viewport.ActualHeight / frameSize.Height);
    }

    private void ApplyTransform()
    {
        if (frameSize.Width > 0 && frameSize.Height > 0)
        {
            double scale = Scale;
            // Clamping here means each path that changes offset or scale gets the same edge rules.
            offset = new Vector(
                ClampOffset(offset.X, frameSize.Width * scale, Viewport.ActualWidth),
                ClampOffset(offset.Y, frameSize.Height * scale, Viewport.ActualHeight));

            PlaceImage(beforeTransform, BeforeBacking, beforeBounds, scale);
            PlaceImage(afterTransform, AfterBacking, afterBounds, scale);
        }

        bool canZoomOut = ZoomLevel > MinimumZoomLevel + ZoomTolerance;
        bool canZoomIn = ZoomLevel < MaximumZoomLevel - ZoomTolerance;
        // Before the focused zoom button is disabled, focus moves to the other button, which is
        // enabled first so that Focus can succeed.
        if (!canZoomOut && ZoomOutButton.IsKeyboardFocused)
        {
            ZoomInButton.IsEnabled = canZoomIn;
            ZoomInButton.Focus();
        }
        else if (!canZoomIn && ZoomInButton.IsKeyboardFocused)
        {
            ZoomOutButton.IsEnabled = canZoomOut;
            ZoomOutButton.Focus();
        }

        ZoomOutButton.IsEnabled = canZoomOut;
        ZoomInButton.IsEnabled = canZoomIn;
        // The hand cursor shows only when zoomed past the fit level.
        Viewport.Cursor = canZoomOut ? Cursors.Hand : null;
        UpdateDivider();
    }

    private void PlaceImage(MatrixTransform imageTransform, FrameworkElement backing, Rect bounds, double scale)
    {
        Rect rect = new(offset.X + bounds.X * scale, offset.Y + bounds.Y * scale,
            bounds.Width * scale, bounds.Height * scale);
        // A uniform scale followed by a translation to the image's scaled position. The backing
        // rectangle is then given the same on-screen rectangle.
        imageTransform.Matrix = new Matrix(scale, 0, 0, scale, rect.X, rect.Y);
        Canvas.SetLeft(backing, rect.X);
        Canvas.SetTop(backing, rect.Y);
        backing.Width = rect.Width;
        backing.Height = rect.Height;
    }

    private void UpdateDivider()
    {
        double width = Viewport.ActualWidth;
        double height = Viewport.ActualHeight;
        double x = DividerPosition * width;
        // The after layer shows only to the right of x, so the before image is visible on the
        // left. At a position of 0.25 in an 800-wide viewport, the clip starts at 200 and is 600
        // wide.
        afterClip.Rect = new Rect(x, 0, Math.Max(0, width - x), height);
        Divider.Height = height;
        // Centres the divider on the split line.
        Canvas.SetLeft(Divider, x - Divider.Width / 2);
    }
}
