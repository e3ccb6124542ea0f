/*
 * Shows a slide thumbnail as a toggle button that, when checked, zooms into a highlighted
 * rectangle. A change to Thumbnail, HighlightBounds or IsHighlightVisible reruns
 * UpdatePreviewData, which uses CanZoom to decide whether the control is interactive. It checks
 * the control by default when zoom is possible and refreshes the transform and cursor.
 * ApplyZoomTransform fills the template's named scale and translate transforms from
 * ColorContrastPreviewTransformCalculator, or uses the identity transform when zoom is off or a
 * part is missing. While zoom is unavailable, the automation peer withholds Invoke and Toggle and
 * reports an image.
 */
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Zaldaren.Design.Properties;
using ZaldarenCursorConverter = System.Windows.Input.CursorConverter;

namespace Zaldaren.Design.AccessibilityChecker.View.UserControls;

using Resources = Zaldaren.Design.Properties.Resources;

[TemplatePart(Name = ViewportPartName, Type = typeof(Viewbox))]
[TemplatePart(Name = ContentPartName, Type = typeof(FrameworkElement))]
public sealed class ColorContrastPreview : ToggleButton
{
    /// <summary>
    /// A change to any of these three properties goes through OnPreviewDataChanged, so each one
    /// re-evaluates interactivity, checked state, transform and cursor.
    /// </summary>
    public static readonly DependencyProperty ThumbnailProperty =
        DependencyProperty.Register(nameof(Thumbnail), typeof(ImageSource), typeof(ColorContrastPreview),
            new PropertyMetadata(null, OnPreviewDataChanged));

    /// <summary>
    /// Defaults to Rect.Empty, whose width and height are negative infinity, so CanZoom stays false
    /// until real bounds are set.
    /// </summary>
    public static readonly DependencyProperty HighlightBoundsProperty =
        DependencyProperty.Register(nameof(HighlightBounds), typeof(Rect), typeof(ColorContrastPreview),
            new PropertyMetadata(Rect.Empty, OnPreviewDataChanged));

    public static readonly DependencyProperty IsHighlightVisibleProperty =
        DependencyProperty.Register(nameof(IsHighlightVisible), typeof(bool), typeof(ColorContrastPreview),
            new PropertyMetadata(false, OnPreviewDataChanged));

    /// <summary>
    /// Created once for the type; if a resource cannot be loaded, CreateAssetLibraryCursor gives
    /// the hand cursor instead.
    /// </summary>
    private static readonly Cursor ZoomInCursor = CreateAssetLibraryCursor("ZoomIn.cur");
    private static readonly Cursor ZoomOutCursor = CreateAssetLibraryCursor("ZoomOut.cur");
    private const string ViewportPartName = "PART_Viewport";
    private const string ContentPartName = "PART_Content";
    private const string ZoomScalePartName = "PART_ZoomScale";
    private const string ZoomTranslatePartName = "PART_ZoomTranslate";

    /// <summary>
    /// Template parts; each stays null until OnApplyTemplate finds it, or stays null if the
    /// template lacks it.
    /// </summary>
    private Viewbox? viewport;
    private FrameworkElement? previewContent;
    private ScaleTransform? zoomScale;
    private TranslateTransform? zoomTranslate;

    public ImageSource? Thumbnail
    {
        get => (ImageSource?)GetValue(ThumbnailProperty);
        set => SetValue(ThumbnailProperty, value);
    }

    public Rect HighlightBounds
    {
        get => (Rect)GetValue(HighlightBoundsProperty);
        set => SetValue(HighlightBoundsProperty, value);
    }

    public bool IsHighlightVisible
    {
        get => (bool)GetValue(IsHighlightVisibleProperty);
        set => SetValue(IsHighlightVisibleProperty, value);
    }

    /// <summary>
    /// Adds IsEnabled to CanZoom; the automation peer and InvokeFromAutomation use this stricter
    /// check, while input handling uses CanZoom alone.
    /// </summary>
    internal bool IsZoomAvailable => IsEnabled && this.CanZoom;

    public ColorContrastPreview()
    {
        // With no thumbnail yet, CanZoom is false, so the first UpdatePreviewData call leaves the
        // control unchecked, not focusable, out of the tab order and not hit-testable.
        ClickMode = ClickMode.Release;
        IsThreeState = false;
        UpdatePreviewData();
    }

    public override void OnApplyTemplate()
    {
        // Detach from the previous viewport before re-templating; otherwise a replaced Viewbox
        // would still call OnViewportSizeChanged.
        if (viewport is not null)
        {
            viewport.SizeChanged -= OnViewportSizeChanged;
        }

        base.OnApplyTemplate();

        viewport = GetTemplateChild(ViewportPartName) as Viewbox;
        previewContent = GetTemplateChild(ContentPartName) as FrameworkElement;
        // The transforms are found by name through the template; if either is missing,
        // ApplyZoomTransform returns without changing anything.
        zoomScale = Template?.FindName(ZoomScalePartName, this) as ScaleTransform;
        zoomTranslate = Template?.FindName(ZoomTranslatePartName, this) as TranslateTransform;

        if (viewport is not null)
        {
            viewport.SizeChanged += OnViewportSizeChanged;
        }

        // Applies the current state to the new parts, because property changes made before
        // templating had no transforms to update.
        ApplyZoomTransform();
    }

    protected override AutomationPeer OnCreateAutomationPeer()
    {
        return new ColorContrastPreviewAutomationPeer(this);
    }

    /// <summary>
    /// Blocks the check-state flip whenever zoom is not possible, so a click cannot leave the
    /// control checked without a valid zoom.
    /// </summary>
    protected override void OnToggle()
    {
        if (this.CanZoom)
        {
            base.OnToggle();
        }
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        // Space clicks on key down, once per press: repeats are ignored, and the event is marked
        // handled so the base button's own Space handling is skipped for this press.
        if (e.Key == Key.Space && this.CanZoom)
        {
            if (!e.IsRepeat)
            {
                this.OnClick();
            }
            e.Handled = true;
            return;
        }

        base.OnKeyDown(e);
    }

    protected override void OnChecked(RoutedEventArgs e)
    {
        // Both check-state handlers rebuild the transform and switch the cursor between zoom-in
        // and zoom-out.
        base.OnChecked(e);
        ApplyZoomTransform();
        UpdateCursor();
    }

    protected override void OnUnchecked(RoutedEventArgs e)
    {
        base.OnUnchecked(e);
        ApplyZoomTransform();
        UpdateCursor();
    }

    protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
    {
        base.OnRenderSizeChanged(sizeInfo);
        // A new control size can change the viewport size that the zoom scale depends on.
        ApplyZoomTransform();
    }

    internal void InvokeFromAutomation()
    {
        if (!IsZoomAvailable)
        {
            // UI Automation callers expect ElementNotEnabledException from an element that cannot
            // act.
            throw new ElementNotEnabledException();
        }

        // Moves focus to the preview, then OnClick runs OnToggle and raises Click as a real click
        // would.
        Focus();
        OnClick();
    }

    private static void OnPreviewDataChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
    {
        ((ColorContrastPreview)dependencyObject).UpdatePreviewData();
    }

    private void UpdatePreviewData()
    {
        var zoomAvailable = this.CanZoom;

        // Without a zoomable preview, the control leaves focus, tab order and hit testing, and
        // behaves as a static image.
        Focusable = zoomAvailable;
        IsTabStop = zoomAvailable;
        IsHitTestVisible = zoomAvailable;
        // The automation name is reset on every data change, so it follows zoom availability and
        // replaces any name set elsewhere.
        AutomationProperties.SetName(this, zoomAvailable
            ? Properties.Resources.A11yColorContrastZoomableSlidePreviewAutomationName
            : Properties.Resources.A11yColorContrastSlidePreviewAutomationName);

        // New data turns zoom on by default when it is possible. If IsChecked changes here,
        // OnChecked or OnUnchecked already refresh the transform and cursor; the explicit calls
        // below cover the case where only the bounds or thumbnail change.
        IsChecked = zoomAvailable;

        ApplyZoomTransform();
        UpdateCursor();
    }

    private void OnViewportSizeChanged(object? sender, SizeChangedEventArgs e)
    {
        ApplyZoomTransform();
    }

    private void ApplyZoomTransform()
    {
        // Before the template is applied there are no transforms to update; OnApplyTemplate calls
        // this again later.
        if (zoomScale is null || zoomTranslate is null)
        {
            return;
        }

        var transform = ColorContrastPreviewTransform.Identity;
        // Every condition must hold for zoom; otherwise the identity transform clears any earlier
        // zoom.
        if (IsChecked == true && this.CanZoom
                              && Thumbnail is BitmapSource contentBitmap
                              && viewport is not null
                              && previewContent is not null)
        {
            // Content size is taken in bitmap pixels, so the calculator treats HighlightBounds as
            // pixel coordinates of the thumbnail.
            var contentSize = new Size(contentBitmap.PixelWidth, contentBitmap.PixelHeight);
            var viewportSize = new Size(viewport.ActualWidth, viewport.ActualHeight);

            transform = ColorContrastPreviewTransformCalculator.Calculate(
                contentSize,
                viewportSize,
                this.HighlightBounds);
        }

        zoomScale.ScaleX = transform.Scale;
        zoomScale.ScaleY = transform.Scale;
        zoomTranslate.X = transform.TranslateX;
        zoomTranslate.Y = transform.TranslateY;
    }

    private void UpdateCursor()
    {
        // Arrow when zoom is impossible; when zoomed in, the cursor offers zooming out, and the
        // other way round.
        Cursor = !this.CanZoom
            ? Cursors.Arrow
            : IsChecked == true ? ZoomOutCursor : ZoomInCursor;
    }

    /// <summary>
    /// X and Y only need to be finite and may be zero or negative, while width and height must be
    /// positive. A thumbnail that is not a BitmapSource with a non-zero pixel size never zooms.
    /// </summary>
    private bool CanZoom =>
        Thumbnail is BitmapSource { PixelWidth: > 0, PixelHeight: > 0 }
        && IsHighlightVisible
        && IsPositiveFinite(HighlightBounds.Width)
        && IsPositiveFinite(HighlightBounds.Height)
        && (!double.IsNaN(HighlightBounds.X) && !double.IsInfinity(HighlightBounds.X))
        && (!double.IsNaN(HighlightBounds.Y) && !double.IsInfinity(HighlightBounds.Y));

    private static Cursor CreateAssetLibraryCursor(string fileName)
    {
        // Any listed failure while resolving the pack resource, or a conversion that yields no
        // Cursor, gives the hand cursor, so these failures do not abort the class's static
        // initialization.
        try
        {
            return new ZaldarenCursorConverter()
                .ConvertFromString($"pack://application:,,,/ElbeLia.AssetLibrary;component/Resources/{fileName}")
                as Cursor ?? Cursors.Hand;
        }
        catch (Exception e) when (e is System.IO.IOException
                                       or NotSupportedException
                                       or InvalidOperationException
                                       or UriFormatException
                                       or System.ComponentModel.Win32Exception)
        {
            return Cursors.Hand;
        }
    }

    private static bool IsPositiveFinite(double value)
    {
        // NaN already fails the greater-than-zero test; the extra check rules out positive
        // infinity.
        return value > 0 && (!double.IsNaN(value) && !double.IsInfinity(value));
    }
}

internal sealed class ColorContrastPreviewAutomationPeer : ToggleButtonAutomationPeer, IInvokeProvider
{
    private readonly ColorContrastPreview owner;

    public ColorContrastPreviewAutomationPeer(ColorContrastPreview owner) : base(owner)
    {
        this.owner = owner;
    }

    public override object? GetPattern(PatternInterface patternInterface)
    {
        // Read as "not available and (Invoke or Toggle)": only those two patterns are withheld,
        // and every other pattern still comes from the base peer.
        if (!this.owner.IsZoomAvailable
                                        && patternInterface is PatternInterface.Invoke or PatternInterface.Toggle)
        {
            return null;
        }

        // This peer itself answers Invoke; all other pattern requests go to
        // ToggleButtonAutomationPeer.
        return patternInterface == PatternInterface.Invoke ? this : base.GetPattern(patternInterface);
    }

    void IInvokeProvider.Invoke()
    {
        this.owner.InvokeFromAutomation();
    }

    protected override string GetClassNameCore()
    {
        return nameof(ColorContrastPreview);
    }

    protected override AutomationControlType GetAutomationControlTypeCore()
    {
        // While zoom is unavailable, the peer reports an image with no actions instead of a toggle
        // button.
        return this.owner.IsZoomAvailable ? base.GetAutomationControlTypeCore() : AutomationControlType.Image;
    }

    protected override string GetNameCore()
    {
        var name = base.GetNameCore();
        // Uses the base peer's name when it has one; otherwise it falls back to the resource
        // string that matches zoom availability.
        return string.IsNullOrEmpty(name)
            ? this.owner.IsZoomAvailable
                ? Resources.A11yColorContrastZoomableSlidePreviewAutomationName
                : Resources.A11yColorContrastSlidePreviewAutomationName
            : name;
    }
}

/// <summary>
/// Immutable pair of one uniform scale and an X/Y translation; Identity means no zoom and no shift.
/// </summary>
internal readonly struct ColorContrastPreviewTransform
{
    public double Scale { get; }
    public double TranslateX { get; }
    public double TranslateY { get; }

    public ColorContrastPreviewTransform(double scale, double translateX, double translateY)
    {
        this.Scale = scale;
        this.TranslateX = translateX;
        this.TranslateY = translateY;
    }

    public static ColorContrastPreviewTransform Identity { get; } = new(1, 0, 0);
}

internal static class ColorContrastPreviewTransformCalculator
{
    /// <summary>
    /// Zoom never exceeds 2.5 times the fitted size, and the highlight is fitted into 92% of the
    /// viewport, leaving a margin around it.
    /// </summary>
    private const double MaximumZoomScale = 2.5;
    private const double FitPadding = 0.92;

    public static ColorContrastPreviewTransform Calculate(Size contentSize, Size viewportSize, Rect highlightBounds)
    {
        // Any non-positive or non-finite size, or a non-finite highlight position, yields
        // Identity, so NaN or infinity never reaches the transforms.
        if (!IsPositiveFinite(contentSize.Width)
                                                                                                                                                                                   || !IsPositiveFinite(contentSize.Height)
                                                                                                                                                                                   || !IsPositiveFinite(viewportSize.Width)
                                                                                                                                                                                   || !IsPositiveFinite(viewportSize.Height)
                                                                                                                                                                                   || !(!double.IsNaN(highlightBounds.X) && !double.IsInfinity(highlightBounds.X))
                                                                                                                                                                                   || !(!double.IsNaN(highlightBounds.Y) && !double.IsInfinity(highlightBounds.Y))
                                                                                                                                                                                   || !IsPositiveFinite(highlightBounds.Width)
                                                                                                                                                                                   || !IsPositiveFinite(highlightBounds.Height))
        {
            return ColorContrastPreviewTransform.Identity;
        }

        // Scale at which the whole content fits inside the viewport with its aspect ratio kept; it
        // is checked again because extreme ratios can overflow.
        var baseScale = Math.Min(viewportSize.Width / contentSize.Width, viewportSize.Height / contentSize.Height);
        if (!IsPositiveFinite(baseScale))
        {
            return ColorContrastPreviewTransform.Identity;
        }

        // Example: content 1000x500, viewport 400x200, highlight 100x50 at (600,300). Then
        // baseScale is 0.4, and both fits give 400*0.92/(100*0.4) = 9.2, so the scale is capped at
        // 2.5. Taking the smaller fit keeps the whole highlight visible.
        var zoomToFitWidth = viewportSize.Width * FitPadding / (highlightBounds.Width * baseScale);
        var zoomToFitHeight = viewportSize.Height * FitPadding / (highlightBounds.Height * baseScale);
        var zoomToFitHighlight = Math.Min(zoomToFitWidth, zoomToFitHeight);
        // Falls back to 1 if the fit ratio is not finite; a highlight larger than the padded
        // viewport gives a scale below 1.
        var zoomScale = IsPositiveFinite(zoomToFitHighlight)
            ? Math.Min(MaximumZoomScale, zoomToFitHighlight)
            : 1;

        // Translation, in content pixels, that moves the highlight centre to the content centre.
        // In the example the centre is (650,325), so X = 500 - 650*2.5 = -1125 and Y = 250 -
        // 325*2.5 = -562.5.
        var highlightCenterX = highlightBounds.X + highlightBounds.Width / 2;
        var highlightCenterY = highlightBounds.Y + highlightBounds.Height / 2;
        var preferredTranslateX = contentSize.Width / 2 - highlightCenterX * zoomScale;
        var preferredTranslateY = contentSize.Height / 2 - highlightCenterY * zoomScale;

        return new ColorContrastPreviewTransform(
            zoomScale,
            ClampTranslation(preferredTranslateX, contentSize.Width, zoomScale),
            ClampTranslation(preferredTranslateY, contentSize.Height, zoomScale));
    }

    /// <summary>
    /// The scaled content spans from the translation to the translation plus size*scale; for a
    /// scale above 1 the range [size - size*scale, 0] keeps it covering the original area. With
    /// size 1000 and scale 2.5 the range is [-1500, 0], so -1125 stands, while a highlight near the
    /// left edge that gives +375 is pulled back to 0. Min and Max put the bounds in order when the
    /// scale is below 1.
    /// </summary>
    private static double ClampTranslation(double translation, double contentSize, double zoomScale)
    {
        var minimumTranslation = contentSize - contentSize * zoomScale;
        var minimum = Math.Min(minimumTranslation, 0);
        var maximum = Math.Max(minimumTranslation, 0);
        return Math.Clamp(translation, minimum, maximum);
    }

    private static bool IsPositiveFinite(double value)
    {
        return value > 0 && (!double.IsNaN(value) && !double.IsInfinity(value));
    }
}
