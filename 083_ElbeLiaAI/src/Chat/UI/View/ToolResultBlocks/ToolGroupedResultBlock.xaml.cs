using Zaldaren;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Zaldaren.Wpf;
using System;

namespace ElbeLia.AI.Chat.UI.View.ToolResultBlocks;

public partial class ToolGroupedResultBlock : UserControl
{
    /// <summary>
    /// Nearest ancestor ScrollViewer, held only while loaded; null means there is nothing to pin
    /// against.
    /// </summary>
    private ScrollViewer? scrollViewer;

    public ToolGroupedResultBlock()
    {
        InitializeComponent();

        Loaded += OnLoaded;
        Unloaded += OnUnloaded;
    }

    /// <summary>
    /// Hooks scroll and size changes so the header is re-pinned whenever the viewport or this
    /// control moves or resizes.
    /// </summary>
    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        // Cache the ScrollViewer reference for the lifetime of the control
        scrollViewer = this.FindVisualParent<ScrollViewer>();
        if (scrollViewer != null)
        {
            scrollViewer.ScrollChanged += ScrollViewer_ScrollChanged;
        }

        SizeChanged += OnLayoutChanged;
        UpdateStickyHeader();
    }

    /// <summary>
    /// Unhooks from the ancestor ScrollViewer, which outlives this control and would otherwise keep
    /// it alive through the handler.
    /// </summary>
    private void OnUnloaded(object sender, RoutedEventArgs e)
    {
        // Clean up to prevent memory leaks
        if (scrollViewer != null)
        {
            scrollViewer.ScrollChanged -= ScrollViewer_ScrollChanged;
            scrollViewer = null;
        }

        SizeChanged -= OnLayoutChanged;
    }

    private void OnLayoutChanged(object? sender, EventArgs e)
    {
        UpdateStickyHeader();
    }

    private void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
    {
        UpdateStickyHeader();
    }

    /// <summary>
    /// Shifts the header down with a render transform so it stays at the top of the viewport while
    /// the block is scrolled past, without changing layout. Any state it cannot measure resets the
    /// offset to 0.
    /// </summary>
    private void UpdateStickyHeader()
    {
        if (HeaderBorder is null) return;

        if (scrollViewer is null)
        {
            EnsureTranslateTransform(HeaderBorder).Y = 0;
            return;
        }

        if (Content is not Grid grid)
        {
            EnsureTranslateTransform(HeaderBorder).Y = 0;
            return;
        }

        try
        {
            // Calculate where the scroll viewer's top is in relation to our grid
            // This will be negative when we've scrolled down past the top of our control
            var gridTopInViewport = grid.TransformToAncestor(scrollViewer)
                .Transform(new Point(0, 0)).Y;

            // Get the header's offset within its parent
            var headerOffset = VisualTreeHelper.GetOffset(HeaderBorder);

            // Get the corner radius to account for rounded corners
            var headerCornerRadius = Math.Max(HeaderBorder.CornerRadius.TopLeft, 
                                               HeaderBorder.CornerRadius.TopRight);

            // When content scrolls up:
            // - gridTopInViewport is negative (scroll viewer top is above control top)
            // - We want the header to stay visible at the top of the scroll viewer
            // - Add corner radius so the header starts scrolling completely off-screen
            var translateY = -(gridTopInViewport + headerOffset.Y + headerCornerRadius);

            // Constrain to keep header visible
            // - Can't move up more than 0 (won't go above its normal position)
            // - Can't move down more than grid height minus header and footer height (stays within grid)
            var maxMoveDown = grid.ActualHeight - HeaderBorder.ActualHeight - FooterBorder.ActualHeight;
            // Example: grid top at -100, header offset 0, corner radius 4 gives translateY 96;
            // with a 300 grid, 30 header and 40 footer it is capped at 230, so the header never
            // overlaps the footer.
            var constrainedY = (translateY).Constrain(0, maxMoveDown);

            var transform = EnsureTranslateTransform(HeaderBorder);
            transform.Y = constrainedY;
        }
        catch (InvalidOperationException)
        {
            // Can occur when the control or ScrollViewer is in a transitional layout state
            EnsureTranslateTransform(HeaderBorder).Y = 0;
        }
    }

    /// <summary>
    /// Reuses an existing TranslateTransform, or replaces any other render transform with a new
    /// one.
    /// </summary>
    private static TranslateTransform EnsureTranslateTransform(UIElement element)
    {
        if (element.RenderTransform is TranslateTransform translateTransform)
            return translateTransform;

        translateTransform = new TranslateTransform();
        element.RenderTransform = translateTransform;
        return translateTransform;
    }

}
