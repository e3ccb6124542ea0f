/*
 * Attached properties that let XAML drive a ScrollViewer: a command run when the user reaches the
 * bottom, a one-shot scroll-to-top trigger, and a vertical offset pushed in from a binding.
 * Setting the command hooks only Loaded. On load the ScrollChanged and Unloaded handlers are
 * attached, and on unload they are removed and Loaded is hooked again, so the bottom check runs
 * only while the viewer is in the visual tree. All three properties do nothing on elements that
 * are not ScrollViewers.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Zaldaren.Wpf.View.AttachedProperties;

public static class ScrollHelper
{
    /// <summary>
    /// The command is read back from the viewer inside the ScrollChanged handler, so replacing it
    /// later needs no rewiring.
    /// </summary>
    public static readonly DependencyProperty ScrolledToBottomProperty = DependencyProperty.RegisterAttached(
        "ScrolledToBottom",
        typeof(ICommand),
        typeof(ScrollHelper),
        new FrameworkPropertyMetadata(null, OnScrolledToBottomPropertyChanged));

    public static ICommand GetScrolledToBottom(DependencyObject obj)
    {
        return (ICommand)obj.GetValue(ScrolledToBottomProperty);
    }

    public static void SetScrolledToBottom(DependencyObject obj, ICommand value)
    {
        obj.SetValue(ScrolledToBottomProperty, value);
    }

    private static void OnScrolledToBottomPropertyChanged(
        DependencyObject obj,
        DependencyPropertyChangedEventArgs e)
    {
        if (obj is not ScrollViewer scrollViewer)
        {
            return;
        }

        // ScrollChanged is not attached here; that waits until the viewer has loaded.
        scrollViewer.Loaded += OnScrollViewerLoaded;
    }

    public static readonly DependencyProperty AutoScrollToTopProperty =
        DependencyProperty.RegisterAttached(
            "AutoScrollToTop",
            typeof(bool),
            typeof(ScrollHelper),
            new PropertyMetadata(false, OnAutoScrollToTopPropertyChanged));

    public static bool GetAutoScrollToTop(DependencyObject obj)
    {
        return (bool)obj.GetValue(AutoScrollToTopProperty);
    }

    public static void SetAutoScrollToTop(DependencyObject obj, bool value)
    {
        obj.SetValue(AutoScrollToTopProperty, value);
    }

    private static void OnAutoScrollToTopPropertyChanged(
        DependencyObject obj,
        DependencyPropertyChangedEventArgs e)
    {
        if (obj is not ScrollViewer scrollViewer)
        {
            return;
        }

        // Acts as a trigger: a true value scrolls once and is then reset to false, so the next
        // true is again a change and fires again.
        if (e.NewValue is bool b && b)
        {
            scrollViewer.ScrollToTop();
            // SetCurrentValue resets the value without replacing a binding on the property, so a
            // bound source can set true again.
            obj.SetCurrentValue(AutoScrollToTopProperty, false);
        }
    }

    private static void OnScrollViewerLoaded(object sender, RoutedEventArgs e)
    {
        if (sender is not ScrollViewer scrollViewer)
        {
            return;
        }

        // Detaching Loaded here keeps a reload from adding a second ScrollChanged handler;
        // Unloaded re-adds Loaded, so the handlers are wired again on the next load.
        scrollViewer.Loaded -= OnScrollViewerLoaded;
        scrollViewer.Unloaded += OnScrollViewerUnloaded;
        scrollViewer.ScrollChanged += OnScrollViewerScrollChanged;
    }

    private static void OnScrollViewerScrollChanged(object sender, ScrollChangedEventArgs e)
    {
        if (sender is not ScrollViewer scrollViewer)
        {
            return;
        }

        // Check if it's at the bottom
        if (scrollViewer.VerticalOffset >= scrollViewer.ScrollableHeight &&
            scrollViewer.ComputedVerticalScrollBarVisibility != Visibility.Collapsed)
        {
            // Getting here needs offset >= scrollable height with a visible or hidden scroll bar.
            // Content that fits, where both values are 0 and an Auto bar is collapsed, does not
            // count as the bottom.
            var command = GetScrolledToBottom(scrollViewer);
            // CanExecute gets the same null parameter as Execute. A missing command or a false
            // answer skips the call.
            if (command?.CanExecute(null) != true)
            {
                return;
            }

            command.Execute(null);
        }
    }

    private static void OnScrollViewerUnloaded(object sender, RoutedEventArgs e)
    {
        if (sender is not ScrollViewer scrollViewer)
        {
            return;
        }

        // Reverses the load wiring, so a detached viewer no longer raises the command and the next
        // load wires it again.
        scrollViewer.Unloaded -= OnScrollViewerUnloaded;
        scrollViewer.ScrollChanged -= OnScrollViewerScrollChanged;
        scrollViewer.Loaded += OnScrollViewerLoaded;
    }

    /// <summary>
    /// One-way only: user scrolling does not write back into this property, and assigning the value
    /// it already holds raises no change, so it does not scroll again.
    /// </summary>
    public static readonly DependencyProperty ScrollOffsetProperty =
        DependencyProperty.RegisterAttached(
            "ScrollOffset",
            typeof(double),
            typeof(ScrollHelper),
            new PropertyMetadata(0.0, OnScrollOffsetChanged));

    public static double GetScrollOffset(DependencyObject obj)
    {
        return (double)obj.GetValue(ScrollOffsetProperty);
    }

    public static void SetScrollOffset(DependencyObject obj, double value)
    {
        obj.SetValue(ScrollOffsetProperty, value);
    }

    private static void OnScrollOffsetChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
    {
        if (obj is ScrollViewer scrollViewer)
        {
            scrollViewer.ScrollToVerticalOffset((double)e.NewValue);
        }
    }
}
