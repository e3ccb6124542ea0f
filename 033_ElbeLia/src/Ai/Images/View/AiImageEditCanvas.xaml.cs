/*
 * Shows a picture under a single scale-and-translate matrix and lets the user pan and zoom it, and
 * paint brush strokes, eraser strokes or rectangles that are handed to the view model as frozen
 * image-space geometry. The mapping between view and image space lives in offset and appliedScale.
 * ApplyTransform is the one place that clamps offset, writes SurfaceTransform, updates ScreenPixel
 * and then repositions the marker and editor callouts. Mouse gestures run from mouse down through
 * moves to mouse up or lost capture, all ending in EndGesture. Changes to the view model's zoom,
 * version, tool, working flag, notice and selection drive re-zooming, refitting, the cursor, the
 * stripe animation and screen-reader announcements.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using ElbeLia.Ai.Images.ViewModel;

namespace ElbeLia.Ai.Images.View;

internal sealed partial class AiImageEditCanvas : UserControl
{
    /// <summary>
    /// Size of one screen pixel in image units, kept at 1 / scale by ApplyTransform, so bindings
    /// can keep outlines a constant on-screen width; defaults to 1 before the first transform.
    /// </summary>
    public static readonly DependencyProperty ScreenPixelProperty =
        DependencyProperty.Register(
            nameof(ScreenPixel),
            typeof(double),
            typeof(AiImageEditCanvas),
            new PropertyMetadata(1.0));

    /// <summary>
    /// Exposes the animated stripe brush built in the constructor; the setter is private and only
    /// the constructor assigns it.
    /// </summary>
    public static readonly DependencyProperty WorkingStripesProperty =
        DependencyProperty.Register(
            nameof(WorkingStripes),
            typeof(Brush),
            typeof(AiImageEditCanvas),
            new PropertyMetadata(null));

    /// <summary>
    /// Minimum on-screen distance between recorded stroke points; AddStrokePoint uses the larger of
    /// this and BrushSize times the ratio below, so a brush of 40 needs 5 pixels of movement.
    /// </summary>
    private const double MinimumStrokePointSpacing = 2;
    private const double StrokePointSpacingRatio = 0.125;
    /// <summary>
    /// Flattening tolerance in screen pixels; StartStroke divides it by the scale to get image
    /// units.
    /// </summary>
    private const double StrokeTolerancePixels = 0.5;
    /// <summary>
    /// A live stroke chunk is widened and restarted once it holds more than this many points past
    /// its start, which keeps each Path and each widening call bounded.
    /// </summary>
    private const int StrokeChunkSegments = 64;
    /// <summary>
    /// Zoom multiplier per wheel notch of 120 delta units; one notch up gives ×1.1 and one notch
    /// down ÷1.1.
    /// </summary>
    private const double WheelZoomFactor = 1.1;
    /// <summary>
    /// Pan distance per wheel delta unit, so a 120-unit notch scrolls 60 view pixels.
    /// </summary>
    private const double WheelPanFactor = 0.5;
    private const double MarkerDiameter = 30;
    private const double MarkerEdgeGap = 2;
    private const double MarkerPreviewSpace = 260;
    private const double CalloutGap = 10;
    private const double CalloutMargin = 8;
    private const double KeyboardStep = 10;
    private const double PanOverscrollMargin = 32;
    private const double LiveEraserOpacity = 0.6;
    private const double MinimumRectangleSize = 2;
    private const double LiveMaskOpacity = 0.35294117647058826;
    /// <summary>
    /// Stripe spacing in screen pixels; it is multiplied by ScreenPixel so the stripes keep this
    /// on-screen size at any zoom.
    /// </summary>
    private const double StripeScreenSpacing = 10;
    private const double StripeFadedOpacity = 0.15;
    private static readonly Duration StripeCycle = new(TimeSpan.FromSeconds(1.5));

    /// <summary>
    /// Scale at which the whole image fits PaintArea; the scale actually wanted is this times the
    /// view model's ZoomLevel.
    /// </summary>
    private double fitScale = 1;
    /// <summary>
    /// Scale last written to SurfaceTransform; ToImagePoint and ToViewPoint use it, so it may lag
    /// TargetScale until ApplyTransform runs.
    /// </summary>
    private double appliedScale = 1;
    /// <summary>
    /// View-space position of the image origin, kept inside ClampOffset's limits by ApplyTransform.
    /// </summary>
    private Vector offset;
    private readonly TranslateTransform workingStripesShift = new();
    private readonly LinearGradientBrush workingStripes;
    /// <summary>
    /// Null while idle; otherwise Pan or the tool that was active when a stroke began, so changing
    /// the tool mid-stroke does not change what gets committed.
    /// </summary>
    private AiImageEditTool? activeGesture;
    /// <summary>
    /// Only the release of the button that started the gesture ends it.
    /// </summary>
    private MouseButton activeButton;
    private Point panStartPosition;
    private Vector panStartOffset;
    /// <summary>
    /// Stroke points in image coordinates; in rectangle mode only the first one is used, as the
    /// fixed corner.
    /// </summary>
    private readonly List<Point> strokePoints = [];
    private PolyLineSegment? liveStrokeSegment;
    private Brush? liveStrokeBrush;
    private Pen? strokePen;
    private double strokeTolerance;
    /// <summary>
    /// Index of the first point not yet widened into widenedStrokeArea; consecutive chunks share
    /// their boundary point so the outline stays continuous.
    /// </summary>
    private int strokeChunkStart;
    private Geometry? widenedStrokeArea;
    private RectangleGeometry? liveRectangle;
    /// <summary>
    /// Set only for the duration of a Ctrl+wheel zoom, so the ZoomLevel change handler zooms around
    /// the pointer instead of the viewport centre.
    /// </summary>
    private Point? pendingZoomFocus;
    /// <summary>
    /// Weak cache of outlines per mask geometry, so an outline is built once per mask and is
    /// dropped together with that geometry.
    /// </summary>
    private readonly ConditionalWeakTable<Geometry, AiImageEditMaskOutline> maskOutlines = new();
    /// <summary>
    /// Control to focus on the next layout pass once the editor has become visible.
    /// </summary>
    private Control? pendingEditorFocus;
    private AiImageEditRegionViewModel? movedEdit;
    /// <summary>
    /// User drag offset of the editor relative to its automatic placement; PositionEditor resets it
    /// when the selected edit changes.
    /// </summary>
    private Vector editorOffset;
    private Point editorAutoPosition;
    /// <summary>
    /// Remembered so the handler can be removed from the old view model when the DataContext
    /// changes.
    /// </summary>
    private AiImageEditDialogViewModel? subscribedViewModel;

    public double ScreenPixel
    {
        get => (double)GetValue(ScreenPixelProperty);
        private set => SetValue(ScreenPixelProperty, value);
    }

    public Brush WorkingStripes
    {
        get => (Brush)GetValue(WorkingStripesProperty);
        private set => SetValue(WorkingStripesProperty, value);
    }

    private AiImageEditDialogViewModel? ViewModel => DataContext as AiImageEditDialogViewModel;
    private double TargetScale => fitScale * (ViewModel?.ZoomLevel ?? 1);
    private Point ViewportCenter => new(PaintArea.ActualWidth / 2, PaintArea.ActualHeight / 2);

    /// <summary>
    /// The bottom margin includes the zoom bar height, so the image can be scrolled clear of the
    /// bar.
    /// </summary>
    private Thickness PanOverscroll => new(
        PanOverscrollMargin,
        PanOverscrollMargin,
        PanOverscrollMargin,
        ZoomBar.ActualHeight + ZoomBar.Margin.Bottom + CalloutMargin);

    public AiImageEditCanvas()
    {
        // The stripe brush uses absolute mapping with a repeating black-faded-black gradient from
        // (0,0); UpdateWorkingStripes sets its EndPoint, and its Transform is the shift that gets
        // animated. The faded stop's alpha is 0.15 × 255, truncated to 38.
        InitializeComponent();
        var stripeShadowColor = Color.FromArgb((byte)(StripeFadedOpacity * byte.MaxValue), 0, 0, 0);
        workingStripes = new LinearGradientBrush
        {
            MappingMode = BrushMappingMode.Absolute,
            SpreadMethod = GradientSpreadMethod.Repeat,
            StartPoint = new(0, 0),
            Transform = workingStripesShift,
            GradientStops =
            [
                new(Colors.Black, 0),
                new(stripeShadowColor, 0.5),
                new(Colors.Black, 1)
            ]
        };
        WorkingStripes = workingStripes;
        DataContextChanged += OnDataContextChanged;
        Loaded += OnLoaded;
        Unloaded += OnUnloaded;
        // These catch text input and key presses bubbling up from children, so typing on the
        // picture can reach the editor and Enter can finish an edit.
        AddHandler(TextCompositionManager.TextInputEvent, new TextCompositionEventHandler(OnCanvasTextInput));
        AddHandler(KeyDownEvent, new KeyEventHandler(OnCanvasKeyDown));
    }

    /// <summary>
    /// Cancels a running gesture without committing it; otherwise closes open marker previews.
    /// Returns whether Escape was consumed.
    /// </summary>
    public bool HandleEscape()
    {
        if (activeGesture.HasValue)
        {
            EndGesture(commitStroke: false);
            return true;
        }

        return CloseMarkerPreviews();
    }

    public void FocusPicture() => PaintArea.Focus();

    /// <summary>
    /// Selects the edit and schedules focus for its editor. If the editor's area is entirely
    /// outside the overlay, the view is recentred on it.
    /// </summary>
    public void OpenEditor(AiImageEditRegionViewModel edit)
    {
        var viewModel = ViewModel;
        if (viewModel is null || !viewModel.Edits.Contains(edit))
        {
            return;
        }

        viewModel.SelectEditCommand.Execute(edit);
        FocusEditorOnceShown(edit);

        if (!edit.HasMask)
        {
            return;
        }

        var editorArea = GetEditorArea(edit);
        var viewport = new Rect(0, 0, OverlayLayer.ActualWidth, OverlayLayer.ActualHeight);
        if (!GetVisibleBounds(editorArea, viewport).HasValue)
        {
            var editorCenter = new Point(
                editorArea.X + editorArea.Width / 2,
                editorArea.Y + editorArea.Height / 2);
            // Solves ToViewPoint(editorCenter) = ViewportCenter for the offset; ApplyTransform may
            // then clamp the offset back toward the image bounds.
            offset = (Vector)ViewportCenter - (Vector)editorCenter * appliedScale;
            ApplyTransform();
        }
    }

    /// <summary>
    /// Ctrl+arrow scrolls by 60 view pixels. The offset moves opposite to the arrow: Left adds +60
    /// to X, so the image slides right and the view reveals more on the left. Ignored during a pan
    /// drag, which would overwrite the offset anyway.
    /// </summary>
    public bool HandlePanShortcut(KeyEventArgs e)
    {
        if (Keyboard.Modifiers != ModifierKeys.Control || ViewModel is null ||
            activeGesture == AiImageEditTool.Pan)
        {
            return false;
        }

        var panDirection = e.Key switch
        {
            Key.Left => new Vector(1, 0),
            Key.Right => new Vector(-1, 0),
            Key.Up => new Vector(0, 1),
            Key.Down => new Vector(0, -1),
            _ => default(Vector?)
        };
        if (panDirection is not Vector direction)
        {
            return false;
        }

        offset += direction * 60;
        ApplyTransform();
        e.Handled = true;
        return true;
    }

    /// <summary>
    /// Returns the allowed content offset along one axis. Example: content 1000, viewport 800,
    /// overscroll 32 at both ends gives center -100, minimum min(-100, -232) = -232 and maximum
    /// max(-100, 32) = 32. Content of 400 in the same viewport gives center 200, minimum min(200,
    /// 368) = 200 and maximum max(200, 32) = 200, so smaller content is locked centred.
    /// </summary>
    internal static double ClampOffset(
        double value,
        double contentLength,
        double viewportLength,
        double startOverscroll,
        double endOverscroll)
    {
        var center = (viewportLength - contentLength) / 2;
        var minimum = Math.Min(center, viewportLength - endOverscroll - contentLength);
        var maximum = Math.Max(center, startOverscroll);
        return Math.Clamp(value, minimum, maximum);
    }

    /// <summary>
    /// Finds the image point under viewPoint at the old offset and scale, then returns the offset
    /// that puts it at newViewPoint at newScale. Example: offset (0,0), scale 1, point (100,100),
    /// new scale 2 gives image point (100,100) and a new offset of (-100,-100).
    /// </summary>
    internal static Vector MoveImagePoint(
        Vector offset,
        double scale,
        Point viewPoint,
        Point newViewPoint,
        double newScale)
    {
        var imagePoint = new Point(
            (viewPoint.X - offset.X) / scale,
            (viewPoint.Y - offset.Y) / scale);
        return (Vector)newViewPoint - (Vector)imagePoint * newScale;
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        // Removing the handler first keeps a repeated Loaded from subscribing twice.
        LayoutUpdated -= OnLayoutUpdated;
        LayoutUpdated += OnLayoutUpdated;
    }

    private void OnUnloaded(object sender, RoutedEventArgs e)
    {
        LayoutUpdated -= OnLayoutUpdated;
        workingStripesShift.BeginAnimation(TranslateTransform.XProperty, null);
    }

    /// <summary>
    /// Callouts are repositioned on every layout pass because marker and editor sizes are only
    /// known after layout; focus queued by FocusEditorOnceShown is applied once the editor is
    /// visible.
    /// </summary>
    private void OnLayoutUpdated(object? sender, EventArgs e)
    {
        UpdateCallouts();
        if (pendingEditorFocus is { } host && Editor.IsVisible)
        {
            pendingEditorFocus = null;
            host.Focus();
        }
    }

    /// <summary>
    /// Moves the PropertyChanged subscription to the new view model, then recomputes the fit scale
    /// and resets the offset; ApplyTransform clamps that zero offset, which centres an image
    /// smaller than the view.
    /// </summary>
    private void OnDataContextChanged(object? sender, DependencyPropertyChangedEventArgs e)
    {
        if (subscribedViewModel is not null)
        {
            subscribedViewModel.PropertyChanged -= OnViewModelPropertyChanged;
        }

        subscribedViewModel = ViewModel;
        if (subscribedViewModel is not null)
        {
            subscribedViewModel.PropertyChanged += OnViewModelPropertyChanged;
        }

        fitScale = CalculateFitScale();
        offset = default;
        ApplyTransform();
    }

    /// <summary>
    /// When zooming reaches a limit and the focused zoom button can no longer execute, focus moves
    /// to the opposite button so keyboard focus is not left on a disabled control.
    /// </summary>
    private void KeepZoomButtonFocus()
    {
        if (ZoomOutButton.IsKeyboardFocused && ViewModel?.ZoomOutCommand.CanExecute(null) == false)
        {
            ZoomInButton.Focus();
        }
        else if (ZoomInButton.IsKeyboardFocused && ViewModel?.ZoomInCommand.CanExecute(null) == false)
        {
            ZoomOutButton.Focus();
        }
    }

    /// <summary>
    /// Raises a live-region event so screen readers read the updated text, creating an automation
    /// peer if none exists yet.
    /// </summary>
    private void OnAnnouncedTextUpdated(object? sender, DataTransferEventArgs e)
    {
        if (!IsLoaded || sender is not TextBlock announcementTarget)
        {
            return;
        }

        var peer = UIElementAutomationPeer.FromElement(announcementTarget) ??
            UIElementAutomationPeer.CreatePeerForElement(announcementTarget);
        peer?.RaiseAutomationEvent(AutomationEvents.LiveRegionChanged);
    }

    private void OnViewModelPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        switch (e.PropertyName)
        {
            case nameof(AiImageEditDialogViewModel.ZoomLevel):
                // pendingZoomFocus is set only during wheel zoom; other zoom changes keep the
                // viewport centre fixed.
                ZoomAround(pendingZoomFocus ?? ViewportCenter);
                KeepZoomButtonFocus();
                break;
            case nameof(AiImageEditDialogViewModel.CurrentVersion):
                // A new version refits only when not zoomed in past 1, so a zoomed-in view keeps
                // its position.
                if (ViewModel.ZoomLevel <= 1)
                {
                    FitImage();
                }
                break;
            case nameof(AiImageEditDialogViewModel.ActiveTool):
                if (PaintArea.IsMouseOver)
                {
                    UpdateBrushCursor(Mouse.GetPosition(PaintArea));
                }
                break;
            case nameof(AiImageEditDialogViewModel.IsAnyEditWorking):
                UpdateWorkingStripes();
                break;
            case nameof(AiImageEditDialogViewModel.Notice):
                // Announces only when there is a notice and NoticeText already has an automation
                // peer.
                if (ViewModel?.HasNotice == true)
                {
                    var announcementTarget = UIElementAutomationPeer.FromElement(NoticeText);
                    if (announcementTarget is null)
                    {
                        return;
                    }
                    announcementTarget.RaiseAutomationEvent(AutomationEvents.LiveRegionChanged);
                }
                break;
            case nameof(AiImageEditDialogViewModel.SelectedEdit):
                // When the selection is cleared while focus is inside the editor, focus returns to
                // the picture instead of being lost in a hidden element.
                if (ViewModel.SelectedEdit is null && Editor.IsKeyboardFocusWithin)
                {
                    PaintArea.Focus();
                }
                break;
        }
    }

    /// <summary>
    /// Keeps the stripes at 10 screen pixels: at scale 2, ScreenPixel is 0.5 and spacing is 5 image
    /// units. Because the gradient runs diagonally from (0,0) to (s,s), the pattern repeats every
    /// 2s along X, so animating X from 0 to 2s loops seamlessly. A running animation is restarted
    /// only when the zoom changed, since only then does the spacing change.
    /// </summary>
    private void UpdateWorkingStripes(bool isZoomChanged = false)
    {
        var spacing = StripeScreenSpacing * ScreenPixel;
        if (ViewModel?.IsAnyEditWorking == true)
        {
            if (workingStripesShift.HasAnimatedProperties && !isZoomChanged)
            {
                return;
            }

            workingStripes.EndPoint = new(spacing, spacing);
            workingStripesShift.BeginAnimation(TranslateTransform.XProperty,
                                               new DoubleAnimation(0, spacing * 2, StripeCycle)
                                               {
                                                   RepeatBehavior = RepeatBehavior.Forever
                                               });
        }
        else
        {
            workingStripesShift.BeginAnimation(TranslateTransform.XProperty, null);
            workingStripes.EndPoint = new(spacing, spacing); // Still fine to update the pattern for next time.
        }
    }

    /// <summary>
    /// The first real size fits the image. Later resizes keep the image point that sat at the old
    /// viewport centre at the new centre, moving from the still-applied old scale to the new target
    /// scale.
    /// </summary>
    private void OnPaintAreaSizeChanged(object sender, SizeChangedEventArgs e)
    {
        if (e.PreviousSize.Width <= 0 || e.PreviousSize.Height <= 0)
        {
            FitImage();
            return;
        }

        var previousViewportCenter = new Point(
            e.PreviousSize.Width / 2,
            e.PreviousSize.Height / 2);
        fitScale = CalculateFitScale();
        offset = MoveImagePoint(offset, appliedScale, previousViewportCenter, ViewportCenter, TargetScale);
        ApplyTransform();
    }

    /// <summary>
    /// Moves focus to RejectButton when RegenerateButton becomes disabled while focused, so focus
    /// is not stranded.
    /// </summary>
    private void OnRegenerateButtonIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (e.NewValue is false && RegenerateButton.IsKeyboardFocused)
        {
            RejectButton.Focus();
        }
    }

    /// <summary>
    /// Middle button, or left button with the Pan tool, pans; left button otherwise draws unless
    /// the edit limit is reached; any other press is ignored without capture. Capturing the mouse
    /// keeps moves and the release arriving even outside PaintArea.
    /// </summary>
    private void OnPaintAreaMouseDown(object sender, MouseButtonEventArgs e)
    {
        var viewModel = ViewModel;
        if (viewModel is null || activeGesture is not null)
        {
            return;
        }

        var position = e.GetPosition(PaintArea);
        if (e.ChangedButton == MouseButton.Middle ||
            (e.ChangedButton == MouseButton.Left && viewModel.ActiveTool == AiImageEditTool.Pan))
        {
            StartPan(position);
        }
        else if (e.ChangedButton == MouseButton.Left && !viewModel.IsEditLimitReached)
        {
            StartStroke(position, viewModel);
        }
        else
        {
            return;
        }

        activeButton = e.ChangedButton;
        PaintArea.Focus();
        PaintArea.CaptureMouse();
        e.Handled = true;
    }

    private void OnPaintAreaMouseMove(object sender, MouseEventArgs e)
    {
        var position = e.GetPosition(PaintArea);
        if (activeGesture == AiImageEditTool.Pan)
        {
            // Pan offset is the start offset plus total pointer travel, so clamping during the
            // drag does not accumulate drift.
            offset = panStartOffset + (position - panStartPosition);
            ApplyTransform();
        }
        else if (liveRectangle is not null)
        {
            // In rectangle mode the rectangle spans from the first point to the pointer, in image
            // coordinates.
            liveRectangle.Rect = new Rect(strokePoints[0], ToImagePoint(position));
        }
        else if (activeGesture.HasValue)
        {
            AddStrokePoint(position);
        }

        UpdateBrushCursor(position);
    }

    private void OnPaintAreaMouseUp(object sender, MouseButtonEventArgs e)
    {
        if (!activeGesture.HasValue || e.ChangedButton != activeButton)
        {
            return;
        }

        EndGesture(commitStroke: true);
        e.Handled = true;
    }

    /// <summary>
    /// Losing capture to something else commits what was drawn. EndGesture's own
    /// ReleaseMouseCapture also lands here, but by then activeGesture is already null.
    /// </summary>
    private void OnPaintAreaLostMouseCapture(object sender, MouseEventArgs e)
    {
        if (activeGesture.HasValue)
        {
            EndGesture(commitStroke: true);
        }
    }

    /// <summary>
    /// While drawing, the brush cursor stays visible even if the pointer leaves.
    /// </summary>
    private void OnPaintAreaMouseLeave(object sender, MouseEventArgs e)
    {
        if (!activeGesture.HasValue)
        {
            SetBrushCursorVisible(false);
        }
    }

    /// <summary>
    /// Ignored during a gesture and over the zoom bar. Ctrl zooms by 1.1^(delta/120); otherwise the
    /// wheel scrolls vertically, or horizontally with Shift.
    /// </summary>
    private void OnCanvasMouseWheel(object sender, MouseWheelEventArgs e)
    {
        var viewModel = ViewModel;
        if (viewModel is null || activeGesture.HasValue || ZoomBar.IsMouseOver)
        {
            return;
        }

        var position = e.GetPosition(PaintArea);
        if (Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
        {
            // This relies on the ZoomLevel change notification arriving during the assignment,
            // while the focus is still set.
            pendingZoomFocus = position;
            viewModel.ZoomLevel *= Math.Pow(WheelZoomFactor, e.Delta / 120.0);
            pendingZoomFocus = null;
        }
        else
        {
            var scrollLength = e.Delta * WheelPanFactor;
            offset += Keyboard.Modifiers.HasFlag(ModifierKeys.Shift)
                ? new Vector(scrollLength, 0)
                : new Vector(0, scrollLength);
            ApplyTransform();
        }

        UpdateBrushCursor(position);
        e.Handled = true;
    }

    private void OnMarkerClick(object sender, RoutedEventArgs e)
    {
        if (sender is FrameworkElement { DataContext: AiImageEditRegionViewModel edit })
        {
            FocusEditorOnceShown(edit);
        }
    }

    /// <summary>
    /// Focus goes to the grip when a result exists, otherwise to the text box; OnLayoutUpdated
    /// applies it once the editor is visible.
    /// </summary>
    private void FocusEditorOnceShown(AiImageEditRegionViewModel edit)
    {
        pendingEditorFocus = edit.HasResult ? EditorGrip : EditorTextBox;
    }

    private void OnEditorTextBoxGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e) =>
        ViewModel?.EditSelectedMask();

    /// <summary>
    /// A printable character typed while the picture has focus and the editor is shown goes into
    /// the editor text box. The caret moves to the end, replacing the empty selection inserts the
    /// text, and the caret moves past it.
    /// </summary>
    private void OnCanvasTextInput(object sender, TextCompositionEventArgs e)
    {
        if (e.Handled || string.IsNullOrEmpty(e.Text) || char.IsControl(e.Text[0]) ||
            !Editor.IsVisible || e.OriginalSource != PaintArea)
        {
            return;
        }

        EditorTextBox.Focus();
        EditorTextBox.CaretIndex = EditorTextBox.Text.Length;
        EditorTextBox.SelectedText = e.Text;
        EditorTextBox.CaretIndex = EditorTextBox.Text.Length;
        e.Handled = true;
    }

    private void OnCanvasKeyDown(object sender, KeyEventArgs e)
    {
        // TextBox sources are skipped because the editor text box handles Enter in its own preview
        // handler.
        if (e.OriginalSource is TextBox || ViewModel?.SelectedEdit is null)
        {
            return;
        }

        if (e.Key == Key.Enter && Keyboard.Modifiers == ModifierKeys.None)
        {
            FinishSelectedEdit();
            e.Handled = true;
        }
    }

    private void OnEditorDoneClick(object sender, RoutedEventArgs e) => FinishSelectedEdit();

    private void OnEditorTextBoxPreviewKeyDown(object sender, KeyEventArgs e)
    {
        // Only a plain Enter finishes; Enter with any modifier is left to the text box.
        if (e.Key == Key.Enter && Keyboard.Modifiers == ModifierKeys.None)
        {
            FinishSelectedEdit();
            e.Handled = true;
        }
    }

    private void OnEditorGripDragDelta(object sender, DragDeltaEventArgs e) =>
        MoveEditor(new Vector(e.HorizontalChange, e.VerticalChange));

    /// <summary>
    /// Arrow keys move the editor by KeyboardStep; other keys pass through.
    /// </summary>
    private void OnEditorGripKeyDown(object sender, KeyEventArgs e)
    {
        if (GetKeyboardStep(e.Key) is not { } change)
        {
            return;
        }

        MoveEditor(change);
        e.Handled = true;
    }

    /// <summary>
    /// A false result means the edit was held back and is announced. A null view model yields null,
    /// not false, so focus still returns to the picture.
    /// </summary>
    private void FinishSelectedEdit()
    {
        if (ViewModel?.FinishSelectedEdit() == false)
        {
            AnnounceHeldBack();
            return;
        }

        PaintArea.Focus();
    }

    private void OnHeldBackTextTargetUpdated(object sender, DataTransferEventArgs e)
    {
        if (!string.IsNullOrEmpty(HeldBackText.Text))
        {
            AnnounceHeldBack();
        }
    }

    private void AnnounceHeldBack() =>
        UIElementAutomationPeer.FromElement(HeldBackText)?.RaiseAutomationEvent(AutomationEvents.LiveRegionChanged);

    private void StartPan(Point position)
    {
        activeGesture = AiImageEditTool.Pan;
        panStartPosition = position;
        panStartOffset = offset;
        PaintArea.Cursor = Cursors.SizeAll;
    }

    /// <summary>
    /// Pen thickness and tolerance are converted to image units at stroke start: a brush of 20 at
    /// scale 2 gives a 10-unit pen and a 0.25-unit tolerance. The marker overlay is hidden while
    /// drawing.
    /// </summary>
    private void StartStroke(Point position, AiImageEditDialogViewModel viewModel)
    {
        activeGesture = viewModel.ActiveTool;
        viewModel.StartStroke();
        var firstPoint = ToImagePoint(position);
        strokePoints.Clear();
        strokePoints.Add(firstPoint);
        strokeChunkStart = 0;
        widenedStrokeArea = null;
        strokeTolerance = StrokeTolerancePixels / appliedScale;
        strokePen = CreateStrokePen(viewModel.BrushSize / appliedScale);
        liveStrokeBrush = CreateLiveStrokeBrush(viewModel);
        LiveStrokeHost.Opacity = activeGesture == AiImageEditTool.Eraser
            ? LiveEraserOpacity
            : LiveMaskOpacity;
        if (viewModel.IsRectangleMask)
        {
            liveRectangle = new RectangleGeometry(new Rect(firstPoint, firstPoint));
            LiveStrokeHost.Children.Add(new Path
            {
                Data = liveRectangle,
                Fill = liveStrokeBrush
            });
        }
        else
        {
            StartLiveStrokeChunk(firstPoint);
        }

        CloseMarkerPreviews();
        OverlayLayer.Visibility = Visibility.Hidden;
    }

    /// <summary>
    /// Points closer than the minimum spacing, measured in screen pixels, are dropped. Once the
    /// chunk grows past StrokeChunkSegments points, it is widened into geometry and a new live
    /// chunk starts at this same point.
    /// </summary>
    private void AddStrokePoint(Point position)
    {
        var imagePoint = ToImagePoint(position);
        var minimumSpacing = Math.Max(
            MinimumStrokePointSpacing,
            (ViewModel?.BrushSize ?? 0) * StrokePointSpacingRatio);
        if ((imagePoint - strokePoints[^1]).Length * appliedScale < minimumSpacing)
        {
            return;
        }

        strokePoints.Add(imagePoint);
        liveStrokeSegment!.Points.Add(imagePoint);
        if (strokePoints.Count - strokeChunkStart > StrokeChunkSegments)
        {
            WidenStrokeChunk();
            StartLiveStrokeChunk(imagePoint);
        }
    }

    /// <summary>
    /// Each chunk gets its own Path with round caps and joins, so adjacent chunks meet without
    /// visible seams; the thickness comes from the stroke pen.
    /// </summary>
    private void StartLiveStrokeChunk(Point start)
    {
        liveStrokeSegment = new();
        liveStrokeSegment.Points.Add(start);
        LiveStrokeHost.Children.Add(new Path
        {
            Data = new PathGeometry
            {
                Figures =
                [
                    new PathFigure
                    {
                        StartPoint = start,
                        Segments = [liveStrokeSegment]
                    }
                ]
            },
            Stroke = liveStrokeBrush,
            StrokeThickness = strokePen!.Thickness,
            StrokeStartLineCap = PenLineCap.Round,
            StrokeEndLineCap = PenLineCap.Round,
            StrokeLineJoin = PenLineJoin.Round
        });
    }

    /// <summary>
    /// The next chunk starts at the last point of this one, so the widened outlines overlap at the
    /// join.
    /// </summary>
    private void WidenStrokeChunk()
    {
        var chunkArea = WidenStroke(strokeChunkStart, strokePoints.Count - strokeChunkStart);
        widenedStrokeArea = UnionStrokeAreas(widenedStrokeArea, chunkArea);
        strokeChunkStart = strokePoints.Count - 1;
    }

    /// <summary>
    /// activeGesture is cleared before releasing capture so the resulting LostMouseCapture does not
    /// end the gesture a second time. Panning only restores the cursor; strokes are committed if
    /// requested, then the live visuals are cleared and the overlay is shown again.
    /// </summary>
    private void EndGesture(bool commitStroke)
    {
        var gesture = activeGesture;
        activeGesture = null;
        if (PaintArea.IsMouseCaptured)
        {
            PaintArea.ReleaseMouseCapture();
        }

        if (gesture == AiImageEditTool.Pan)
        {
            PaintArea.ClearValue(Grid.CursorProperty);
            return;
        }

        if (commitStroke)
        {
            CommitStroke(gesture.Value);
        }

        LiveStrokeHost.Children.Clear();
        liveStrokeSegment = null;
        widenedStrokeArea = null;
        liveRectangle = null;
        OverlayLayer.Visibility = Visibility.Visible;
    }

    /// <summary>
    /// A null area, such as a too-small rectangle, commits nothing.
    /// </summary>
    private void CommitStroke(AiImageEditTool tool)
    {
        var area = CreateStrokeArea();
        if (area is null)
        {
            return;
        }

        if (tool == AiImageEditTool.Eraser)
        {
            ViewModel?.Erase(area, strokeTolerance);
        }
        else
        {
            ViewModel?.PaintMask(area, strokeTolerance);
        }
    }

    /// <summary>
    /// A rectangle under 2 screen pixels on either side is discarded: 0.8 image units at scale 2 is
    /// 1.6 pixels. A single click becomes a dot as wide as the pen. A chunk holding only its shared
    /// start point adds nothing to the area already widened.
    /// </summary>
    private Geometry? CreateStrokeArea()
    {
        if (liveRectangle is not null)
        {
            if (liveRectangle.Rect.Width * appliedScale < MinimumRectangleSize ||
                liveRectangle.Rect.Height * appliedScale < MinimumRectangleSize)
            {
                return null;
            }

            var rectangle = new RectangleGeometry(liveRectangle.Rect);
            rectangle.Freeze();
            return rectangle;
        }

        if (strokePoints.Count == 1)
        {
            var radius = strokePen!.Thickness / 2;
            return new EllipseGeometry(strokePoints[0], radius, radius);
        }

        var chunkPointCount = strokePoints.Count - strokeChunkStart;
        if (chunkPointCount <= 1)
        {
            return widenedStrokeArea;
        }

        var chunkArea = WidenStroke(strokeChunkStart, chunkPointCount);
        return UnionStrokeAreas(widenedStrokeArea, chunkArea);
    }

    /// <summary>
    /// Builds an open, unfilled polyline from count points starting at start and widens it with the
    /// stroke pen into a filled outline.
    /// </summary>
    private Geometry? WidenStroke(int start, int count)
    {
        var geometry = new StreamGeometry();
        using (var context = geometry.Open())
        {
            context.BeginFigure(strokePoints[start], false, false);
            context.PolyLineTo(strokePoints.GetRange(start + 1, count - 1), true, true);
        }

        geometry.Freeze();
        return geometry.GetWidenedPathGeometry(strokePen!, strokeTolerance, ToleranceType.Absolute);
    }

    /// <summary>
    /// The first area is used as is; later ones are unioned into it at the stroke tolerance. The
    /// result is frozen.
    /// </summary>
    private Geometry UnionStrokeAreas(Geometry? area, Geometry? addedArea)
    {
        var combinedArea = area is null
            ? addedArea!
            : Geometry.Combine(area, addedArea, GeometryCombineMode.Union, null, strokeTolerance, ToleranceType.Absolute);
        combinedArea.Freeze();
        return combinedArea;
    }

    /// <summary>
    /// The eraser previews in white and the brush in its colour; the actual eraser or mask look
    /// comes from the opacity set in StartStroke.
    /// </summary>
    private Brush CreateLiveStrokeBrush(AiImageEditDialogViewModel viewModel)
    {
        var brush = new SolidColorBrush(
            activeGesture == AiImageEditTool.Eraser ? Colors.White : viewModel.BrushColor);
        brush.Freeze();
        return brush;
    }

    /// <summary>
    /// The pen's brush has no visible effect here: the pen is used for widening and for its
    /// thickness.
    /// </summary>
    private static Pen CreateStrokePen(double thickness)
    {
        var pen = new Pen(Brushes.Black, thickness)
        {
            StartLineCap = PenLineCap.Round,
            EndLineCap = PenLineCap.Round,
            LineJoin = PenLineJoin.Round
        };
        pen.Freeze();
        return pen;
    }

    /// <summary>
    /// The circle cursor appears only for freehand brush or eraser, not in rectangle mode or while
    /// panning, offset by half the brush size so it sits around the pointer.
    /// </summary>
    private void UpdateBrushCursor(Point position)
    {
        var viewModel = ViewModel;
        var drawsLocalStrokes = viewModel is not null &&
            viewModel.ActiveTool is AiImageEditTool.Brush or AiImageEditTool.Eraser &&
            viewModel.IsRectangleMask is false;
        var isVisible = drawsLocalStrokes && activeGesture != AiImageEditTool.Pan;
        SetBrushCursorVisible(isVisible);
        if (!isVisible)
        {
            return;
        }

        Canvas.SetLeft(BrushCursor, position.X - viewModel!.BrushSize / 2);
        Canvas.SetTop(BrushCursor, position.Y - viewModel.BrushSize / 2);
    }

    private void SetBrushCursorVisible(bool isVisible)
    {
        BrushCursor.Visibility = isVisible ? Visibility.Visible : Visibility.Collapsed;
    }

    /// <summary>
    /// Keeps the image point under focus fixed while the scale changes. During a pan drag, the
    /// drag's start point is rebased so the pan continues from the new offset without a jump.
    /// </summary>
    private void ZoomAround(Point focus)
    {
        offset = MoveImagePoint(offset, appliedScale, focus, focus, TargetScale);
        ApplyTransform();
        if (activeGesture == AiImageEditTool.Pan)
        {
            panStartPosition = Mouse.GetPosition(PaintArea);
            panStartOffset = offset;
        }
    }

    /// <summary>
    /// Clamps both axes for the target scale, then writes a matrix mapping an image point (x,y) to
    /// (x·s + ox, y·s + oy), which matches ToViewPoint. The stripes are rescaled only when the
    /// scale actually changed.
    /// </summary>
    private void ApplyTransform()
    {
        var viewModel = ViewModel;
        if (viewModel is null)
        {
            return;
        }

        var targetScale = TargetScale;
        var overscroll = PanOverscroll;
        offset = new Vector(
            ClampOffset(
                offset.X,
                viewModel.ImageWidth * targetScale,
                PaintArea.ActualWidth,
                overscroll.Left,
                overscroll.Right),
            ClampOffset(
                offset.Y,
                viewModel.ImageHeight * targetScale,
                PaintArea.ActualHeight,
                overscroll.Top,
                overscroll.Bottom));
        var scaleChanged = !appliedScale.Equals(targetScale);
        appliedScale = targetScale;
        SurfaceTransform.Matrix = new(targetScale, 0, 0, targetScale, offset.X, offset.Y);
        ScreenPixel = 1 / targetScale;
        if (scaleChanged)
        {
            UpdateWorkingStripes(isZoomChanged: true);
        }
        UpdateCallouts();
    }

    /// <summary>
    /// Example: an 800×600 view and a 1600×800 image give min(0.5, 0.75) = 0.5. Returns 1 while
    /// either size is unknown.
    /// </summary>
    private double CalculateFitScale()
    {
        var viewModel = ViewModel;
        if (viewModel is null || viewModel.ImageWidth <= 0 || viewModel.ImageHeight <= 0 ||
            PaintArea.ActualWidth <= 0 || PaintArea.ActualHeight <= 0)
        {
            return 1;
        }

        return Math.Min(PaintArea.ActualWidth / viewModel.ImageWidth,
                        PaintArea.ActualHeight / viewModel.ImageHeight);
    }

    /// <summary>
    /// Centres the image; at ZoomLevel 1 it exactly fills the limiting axis.
    /// </summary>
    private void FitImage()
    {
        fitScale = CalculateFitScale();
        if (ViewModel is { } viewModel)
        {
            offset = new Vector(
                (PaintArea.ActualWidth - viewModel.ImageWidth * TargetScale) / 2,
                (PaintArea.ActualHeight - viewModel.ImageHeight * TargetScale) / 2);
        }

        ApplyTransform();
    }

    /// <summary>
    /// Edits whose marker container has not been generated yet are skipped until a later layout
    /// pass.
    /// </summary>
    private void UpdateCallouts()
    {
        var viewModel = ViewModel;
        if (viewModel is null)
        {
            return;
        }

        var viewport = new Rect(0, 0, OverlayLayer.ActualWidth, OverlayLayer.ActualHeight);
        foreach (var edit in viewModel.Edits)
        {
            if (MarkerItems.ItemContainerGenerator.ContainerFromItem(edit) is FrameworkElement container)
            {
                PositionMarker(container, edit, viewport);
            }
        }

        PositionEditor(viewModel.SelectedEdit, viewport);
    }

    /// <summary>
    /// Markers are shown only for unselected edits whose mask is on screen. Within 260 pixels of
    /// the right edge the preview flips left, and the container is placed so its right edge lies
    /// half a marker past the anchor.
    /// </summary>
    private void PositionMarker(FrameworkElement container, AiImageEditRegionViewModel edit, Rect viewport)
    {
        var anchor = edit.HasMask && !edit.IsSelected ? GetMarkerAnchor(edit, viewport) : null;
        container.Visibility = anchor.HasValue ? Visibility.Visible : Visibility.Collapsed;
        if (!anchor.HasValue || FindMarker(container) is not { } marker)
        {
            return;
        }

        var point = anchor.GetValueOrDefault();
        marker.IsPreviewOnLeft = point.X + MarkerPreviewSpace > viewport.Right;
        var left = marker.IsPreviewOnLeft
            ? point.X + MarkerDiameter / 2 - container.ActualWidth
            : point.X - MarkerDiameter / 2;
        Canvas.SetLeft(container, left);
        Canvas.SetTop(container, point.Y - MarkerDiameter / 2);
    }

    /// <summary>
    /// Tries placements above, below, right and left of the visible area, each clamped inside the
    /// margins and above the zoom bar, and takes the first that does not overlap the area, else the
    /// one above. The user's drag offset is added to it and clamped again.
    /// </summary>
    private void PositionEditor(AiImageEditRegionViewModel? edit, Rect viewport)
    {
        if (!ReferenceEquals(edit, movedEdit))
        {
            movedEdit = edit;
            editorOffset = default;
        }

        if (edit is null || !edit.HasMask)
        {
            return;
        }

        if (GetVisibleBounds(GetEditorArea(edit), viewport) is not { } area)
        {
            EditorHost.Visibility = Visibility.Collapsed;
            return;
        }

        EditorHost.Visibility = Visibility.Visible;
        var width = Editor.ActualWidth;
        var height = Editor.ActualHeight;
        var bottom = GetCalloutBottom(viewport);
        var centerLeft = area.Left + area.Width / 2 - width / 2;
        var centerTop = area.Top + area.Height / 2 - height / 2;
        var placements = new List<Rect>(new[]
            {
                new Point(centerLeft, area.Top - height - CalloutGap),
                new Point(centerLeft, area.Bottom + CalloutGap),
                new Point(area.Right + CalloutGap, centerTop),
                new Point(area.Left - CalloutGap - width, centerTop)
            }.Select(place => new Rect(
                Clamp(place.X, CalloutMargin, viewport.Width - width - CalloutMargin),
                Clamp(place.Y, CalloutMargin, bottom - height),
                width,
                height)));
        var placement = placements.FirstOrDefault(place => !place.IntersectsWith(area), placements[0]);
        editorAutoPosition = placement.TopLeft;
        Canvas.SetLeft(Editor, Clamp(placement.Left + editorOffset.X, CalloutMargin, viewport.Width - width - CalloutMargin));
        Canvas.SetTop(Editor, Clamp(placement.Top + editorOffset.Y, CalloutMargin, bottom - height));
    }

    /// <summary>
    /// Stores the drag as an offset from the automatic placement, so the editor keeps its relative
    /// position as the view pans or zooms.
    /// </summary>
    private void MoveEditor(Vector change)
    {
        var currentTopLeft = new Point(
            Canvas.GetLeft(Editor),
            Canvas.GetTop(Editor));
        editorOffset = currentTopLeft + change - editorAutoPosition;
        UpdateCallouts();
    }

    /// <summary>
    /// Returns whether any preview was actually closed, which tells HandleEscape if Escape was
    /// used.
    /// </summary>
    private bool CloseMarkerPreviews()
    {
        var viewModel = ViewModel;
        if (viewModel is null)
        {
            return false;
        }

        var isClosed = false;
        foreach (var edit in viewModel.Edits)
        {
            if (MarkerItems.ItemContainerGenerator.ContainerFromItem(edit) is not { } container ||
                FindMarker(container) is not { IsPreviewOpen: true } marker)
            {
                continue;
            }

            marker.IsPreviewOpen = false;
            isClosed = true;
        }

        return isClosed;
    }

    /// <summary>
    /// Starts from the top centre of the visible mask bounds and finds the nearest outline point
    /// inside the area where a marker can sit, falling back to the whole viewport. That point is
    /// pushed 17 pixels (radius 15 plus gap 2) away from the bounds centre, or toward it if outward
    /// does not fit; otherwise the clamped point is used.
    /// </summary>
    private Point? GetMarkerAnchor(AiImageEditRegionViewModel edit, Rect viewport)
    {
        if (GetVisibleBounds(edit.Mask!.Bounds, viewport) is not { } imageBounds)
        {
            return null;
        }

        var topCenter = ClampMarkerAnchor(
            new Point(imageBounds.Left + imageBounds.Width / 2, imageBounds.Top),
            viewport);
        var outline = maskOutlines.GetValue(
            edit.Mask,
            static mask => new AiImageEditMaskOutline(mask));
        var visibleMaskRegion = new Rect(
            ClampMarkerAnchor(viewport.TopLeft, viewport),
            ClampMarkerAnchor(viewport.BottomRight, viewport));
        var viewPoint = ToImagePoint(topCenter);
        var viewPointOnMask = outline.FindNearestPoint(viewPoint, ToImageRect(visibleMaskRegion)) ??
            outline.FindNearestPoint(viewPoint, ToImageRect(viewport));
        if (viewPointOnMask is not { } pointOnMask)
        {
            return topCenter;
        }

        var anchor = ToViewPoint(pointOnMask);
        var outwardDirection = anchor - new Point(
            imageBounds.Left + imageBounds.Width / 2,
            imageBounds.Top + imageBounds.Height / 2);
        // A zero direction, when the anchor is exactly at the centre, falls back to straight up.
        outwardDirection = outwardDirection.LengthSquared > 0
            ? outwardDirection / outwardDirection.Length
            : new Vector(0, -1);
        var outwardOffset = outwardDirection * (MarkerDiameter / 2 + MarkerEdgeGap);
        foreach (var candidate in new[] { anchor + outwardOffset, anchor - outwardOffset })
        {
            if (ClampMarkerAnchor(candidate, viewport) == candidate)
            {
                return candidate;
            }
        }

        return ClampMarkerAnchor(anchor, viewport);
    }

    /// <summary>
    /// Keeps the marker's centre 23 pixels (radius 15 plus margin 8) inside the viewport and above
    /// the zoom bar.
    /// </summary>
    private Point ClampMarkerAnchor(Point point, Rect viewport)
    {
        var bottom = GetCalloutBottom(viewport);
        var inset = MarkerDiameter / 2 + CalloutMargin;
        return new Point(
            Clamp(point.X, inset, viewport.Width - inset),
            Clamp(point.Y, inset, bottom - inset));
    }

    /// <summary>
    /// Uses the result bounds once a result exists, unless the mask is being edited again.
    /// </summary>
    private static Rect GetEditorArea(AiImageEditRegionViewModel edit) =>
        edit.HasResult && !edit.IsEditingMask ? edit.ResultBounds : edit.Mask!.Bounds;

    /// <summary>
    /// Returns null when no part of the image rectangle lies in the viewport.
    /// </summary>
    private Rect? GetVisibleBounds(Rect imageBounds, Rect viewport)
    {
        var bounds = ToViewRect(imageBounds);
        bounds.Intersect(viewport);
        return bounds.IsEmpty ? null : bounds;
    }

    private double GetCalloutBottom(Rect viewport) =>
        viewport.Height - ZoomBar.ActualHeight - ZoomBar.Margin.Bottom - CalloutMargin;

    /// <summary>
    /// Inverse of ToViewPoint, using the currently applied scale and offset.
    /// </summary>
    private Point ToImagePoint(Point viewPoint) =>
        new((viewPoint.X - offset.X) / appliedScale, (viewPoint.Y - offset.Y) / appliedScale);

    private Point ToViewPoint(Point imagePoint) =>
        new(imagePoint.X * appliedScale + offset.X, imagePoint.Y * appliedScale + offset.Y);

    private Rect ToViewRect(Rect imageRect) =>
        new(ToViewPoint(imageRect.TopLeft), ToViewPoint(imageRect.BottomRight));

    private Rect ToImageRect(Rect viewRect) =>
        new(ToImagePoint(viewRect.TopLeft), ToImagePoint(viewRect.BottomRight));

    /// <summary>
    /// Unlike Math.Clamp, this does not throw when minimum exceeds maximum; it returns minimum,
    /// which happens when the viewport is smaller than the editor.
    /// </summary>
    private static double Clamp(double value, double minimum, double maximum) =>
        Math.Max(minimum, Math.Min(value, maximum));

    /// <summary>
    /// The marker is taken to be the container's first visual child; null before the container has
    /// a visual tree.
    /// </summary>
    private static AiImageEditMarker? FindMarker(DependencyObject container) =>
        VisualTreeHelper.GetChildrenCount(container) == 0
            ? null
            : VisualTreeHelper.GetChild(container, 0) as AiImageEditMarker;

    private static Vector? GetKeyboardStep(Key key) => key switch
    {
        Key.Left => new Vector(-KeyboardStep, 0),
        Key.Right => new Vector(KeyboardStep, 0),
        Key.Up => new Vector(0, -KeyboardStep),
        Key.Down => new Vector(0, KeyboardStep),
        _ => null
    };
}
