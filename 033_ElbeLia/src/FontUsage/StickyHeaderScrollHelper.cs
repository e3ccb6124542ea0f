/*
 * Pins a named header Border to the top of its enclosing ScrollViewer while its Grid scrolls past,
 * by setting the Y of a TranslateTransform on the header. It also scrolls newly focused content so
 * the pinned header does not cover it. Attach wires Loaded and Unloaded: on load it finds the
 * ScrollViewer and subscribes scroll, size and keyboard-focus handlers, which rerun Update (and
 * through it Apply) or EnsureVisible; on unload it resets the header and detaches them. Handler
 * state lives in locals captured by both lambdas. IsSticky reads the translation Apply wrote, so
 * EnsureVisible relies on Apply having run.
 */
using Zaldaren.Wpf;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System;

namespace ElbeLia.FontUsage;

internal static class StickyHeaderScrollHelper
{
    internal const string FontGroupHeaderBorder = nameof(FontGroupHeaderBorder);

    /// <summary>
    /// Handlers are built inside Loaded because the ScrollViewer is found by walking visual
    /// parents, which exist only once the element is in the tree. Loaded and Unloaded stay
    /// subscribed, so each reload subscribes afresh. If no ScrollViewer is found, nothing else is
    /// subscribed and the header is never moved.
    /// </summary>
    public static void Attach(FrameworkElement element, string headerBorderName, string? footerBorderName = null)
    {
        ScrollViewer? scrollViewer = null;
        ScrollChangedEventHandler? scrollChangedHandler = null;
        SizeChangedEventHandler? sizeChangedHandler = null;
        KeyboardFocusChangedEventHandler? keyboardFocusHandler = null;

        RoutedEventHandler loadedHandler = (_, _) =>
        {
            scrollViewer = element.FindVisualParent<ScrollViewer>();
            if (scrollViewer == null)
            {
                return;
            }

            scrollChangedHandler = (_, _) => Update(element, headerBorderName, footerBorderName);
            sizeChangedHandler = (_, _) => Update(element, headerBorderName, footerBorderName);
            keyboardFocusHandler = (_, e) =>
            {
                // The ancestor walk uses GetParent, so focus on a Hyperlink inside a TextBlock in
                // the element also counts.
                if (e.NewFocus is DependencyObject focused && IsDescendantOf(element, focused))
                {
                    EnsureVisible(focused, headerBorderName);
                }
            };

            scrollViewer.ScrollChanged += scrollChangedHandler;
            element.SizeChanged += sizeChangedHandler;
            // With handledEventsToo, focus events that a child control already marked handled
            // still arrive here.
            element.AddHandler(Keyboard.GotKeyboardFocusEvent, keyboardFocusHandler, handledEventsToo: true);

            // Runs once at load so the header is placed correctly before any scroll happens.
            Update(element, headerBorderName, footerBorderName);
        };

        RoutedEventHandler? unloadedHandler = null;
        unloadedHandler = (_, _) =>
        {
            // Resetting first means a header that was pinned while unloaded does not keep its
            // translation.
            ResetHeaderOffset(element, headerBorderName);

            if (scrollViewer != null && scrollChangedHandler != null)
                scrollViewer.ScrollChanged -= scrollChangedHandler;

            if (sizeChangedHandler != null)
                element.SizeChanged -= sizeChangedHandler;

            if (keyboardFocusHandler != null)
                element.RemoveHandler(Keyboard.GotKeyboardFocusEvent, keyboardFocusHandler);

            // Clearing the captured locals means a later Loaded builds fresh handlers, and a
            // second Unloaded has nothing left to remove.
            scrollViewer = null;
            scrollChangedHandler = null;
            sizeChangedHandler = null;
            keyboardFocusHandler = null;
        };

        element.Loaded += loadedHandler;
        element.Unloaded += unloadedHandler;
    }

    /// <summary>
    /// Falls back to a plain BringIntoView when the target has no enclosing group view with the
    /// named header, or no ScrollViewer. Does nothing for a null target or one that
    /// GetReferenceElement cannot place.
    /// </summary>
    internal static void EnsureVisible(DependencyObject target, string headerBorderName = FontGroupHeaderBorder)
    {
        if (target == null)
        {
            return;
        }

        var referenceElement = GetReferenceElement(target);
        if (referenceElement == null)
        {
            return;
        }

        var groupView = referenceElement.FindVisualParent<FontGroupView>();
        var headerBorder = groupView?.FindName(headerBorderName) as Border;
        if (headerBorder == null)
        {
            referenceElement.BringIntoView();
            return;
        }

        var scrollViewer = groupView!.FindVisualParent<ScrollViewer>();
        if (scrollViewer == null)
        {
            referenceElement.BringIntoView();
            return;
        }

        // A target inside a header that is currently pinned is already visible, so no scroll is
        // needed.
        if (IsWithinHeader(headerBorder, referenceElement) && IsSticky(headerBorder))
        {
            return;
        }

        referenceElement.BringIntoView();
        // UpdateLayout applies the scroll from BringIntoView now, so the position read next
        // reflects it.
        referenceElement.UpdateLayout();

        try
        {
            var referencePosition = referenceElement.TransformToAncestor(scrollViewer).Transform(new Point(0, 0));
            var referenceHeight = referenceElement.RenderSize.Height;
            var stickyHeaderHeight = IsSticky(headerBorder) ? headerBorder.ActualHeight : 0;
            var viewportHeight = scrollViewer.ViewportHeight;

            // Example: a pinned header 30 high, target at Y=10 and vertical offset 200 give
            // 200+10-30 = 180, which moves the target to Y=30, just below the header. Max(0) stops
            // at the top.
            if (referencePosition.Y < stickyHeaderHeight)
            {
                var additionalOffset = scrollViewer.VerticalOffset + referencePosition.Y - stickyHeaderHeight;
                scrollViewer.ScrollToVerticalOffset(Math.Max(0, additionalOffset));
            }
            else if (referencePosition.Y + referenceHeight > viewportHeight)
            {
                // Example: viewport 400, target at Y=380 with height 40: the offset grows by 20,
                // so the target's bottom meets the viewport's bottom.
                var additionalOffset = scrollViewer.VerticalOffset + referencePosition.Y + referenceHeight - viewportHeight;
                scrollViewer.ScrollToVerticalOffset(additionalOffset);
            }
        }
        catch (InvalidOperationException)
        {
            // The visual can be disconnected from the scroll viewer between
            // the checks above and the transform.
        }
    }

    /// <summary>
    /// Does nothing unless the element is a loaded Grid whose name scope holds the header Border.
    /// The footer is optional and may resolve to null.
    /// </summary>
    private static void Update(FrameworkElement element, string headerBorderName, string? footerBorderName)
    {
        if (!element.IsLoaded || element is not Grid containerGrid)
        {
            return;
        }

        if (containerGrid.FindName(headerBorderName) is not Border headerBorder)
        {
            return;
        }

        Border? footerBorder = footerBorderName != null
            ? containerGrid.FindName(footerBorderName) as Border
            : null;

        var scrollViewer = containerGrid.FindVisualParent<ScrollViewer>();

        Apply(containerGrid, headerBorder, footerBorder, scrollViewer);
    }

    private static void Apply(Grid containerGrid, Border headerBorder, Border? footerBorder, ScrollViewer? scrollViewer)
    {
        // With no ScrollViewer, or the grid not beneath it, the header is returned to its resting
        // place.
        if (scrollViewer == null || !IsDescendantOf(scrollViewer, containerGrid))
        {
            EnsureTranslateTransform(headerBorder).Y = 0;
            return;
        }

        try
        {
            var containerGridTopY = containerGrid.TransformToAncestor(scrollViewer)
                                                   .Transform(new Point(0, 0))
                                                   .Y;

            var headerBorderOffsetY = VisualTreeHelper.GetOffset(headerBorder).Y;
            var headerCornerRadius = Math.Max(headerBorder.CornerRadius.TopLeft, headerBorder.CornerRadius.TopRight);
            // Positive once the header's top has scrolled more than its corner radius above the
            // viewport top. Translating by this amount leaves the pinned header's top edge exactly
            // the corner radius above the viewport.
            var scrolledOffset = -(containerGridTopY + headerBorderOffsetY + headerCornerRadius);

            var footerHeight = footerBorder?.ActualHeight ?? 0;
            // Example: grid 500, header 40, footer 30 give a limit of 430, so the header stops
            // above the footer and leaves with the grid instead of overlapping it.
            var maxOffset = containerGrid.ActualHeight - headerBorder.ActualHeight - footerHeight;
            // A negative scrolledOffset means the header has not reached the top yet, so it stays
            // at 0.
            var offset = Math.Max(0, Math.Min(scrolledOffset, maxOffset));

            EnsureTranslateTransform(headerBorder).Y = offset;
        }
        catch (InvalidOperationException)
        {
            // See note on EnsureVisible for why we swallow here.
            EnsureTranslateTransform(headerBorder).Y = 0;
        }
    }

    /// <summary>
    /// A Hyperlink is a content element without a layout position of its own, so its containing
    /// TextBlock stands in for it. Any other non-FrameworkElement yields null.
    /// </summary>
    private static FrameworkElement? GetReferenceElement(DependencyObject target)
    {
        if (target is FrameworkElement frameworkElement)
        {
            return frameworkElement;
        }

        if (target is Hyperlink hyperlink)
        {
            return GetContainingTextBlock(hyperlink);
        }

        return null;
    }

    private static TextBlock? GetContainingTextBlock(TextElement element)
    {
        for (DependencyObject? parent = element.Parent; parent != null; parent = GetParent(parent))
        {
            if (parent is TextBlock textBlock)
            {
                return textBlock;
            }
        }

        return null;
    }

    private static bool IsWithinHeader(Border headerBorder, FrameworkElement referenceElement)
    {
        return IsDescendantOf(headerBorder, referenceElement);
    }

    /// <summary>
    /// The header counts as pinned exactly when Apply has given it a positive translation.
    /// </summary>
    private static bool IsSticky(Border headerBorder)
    {
        return EnsureTranslateTransform(headerBorder).Y > 0;
    }

    /// <summary>
    /// A node counts as its own descendant, since the walk starts at the node itself.
    /// </summary>
    private static bool IsDescendantOf(DependencyObject ancestor, DependencyObject descendant)
    {
        for (DependencyObject? current = descendant; current != null; current = GetParent(current))
        {
            if (current == ancestor)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Walks up the visual tree, then falls back to the content/logical tree for
    /// non-Visual elements (Hyperlink, Run, etc.), so ancestor checks work for
    /// reference elements nested inside rich-text runs too.
    /// </summary>
    private static DependencyObject? GetParent(DependencyObject node)
    {
        if (node == null)
        {
            return null;
        }

        return node is Visual or Visual3D
            ? VisualTreeHelper.GetParent(node)
            : node is FrameworkContentElement fce
                ? fce.Parent
                : LogicalTreeHelper.GetParent(node);
    }

    private static void ResetHeaderOffset(FrameworkElement element, string headerBorderName)
    {
        if (element is not Grid grid)
        {
            return;
        }

        if (grid.FindName(headerBorderName) is Border headerBorder)
        {
            EnsureTranslateTransform(headerBorder).Y = 0;
        }
    }

    /// <summary>
    /// Replaces any RenderTransform that is not a TranslateTransform with a fresh zero translation.
    /// Later calls return that same instance, so setting Y on the result moves the element.
    /// </summary>
    private static TranslateTransform EnsureTranslateTransform(UIElement target)
    {
        if (target.RenderTransform is TranslateTransform existing)
        {
            return existing;
        }

        var transform = new TranslateTransform(0, 0);
        target.RenderTransform = transform;
        return transform;
    }
}
