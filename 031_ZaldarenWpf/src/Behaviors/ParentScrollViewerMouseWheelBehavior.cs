using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Xaml.Behaviors;

namespace Zaldaren.Wpf.Behaviors;

/// <summary>
/// Scrolls the nearest enclosing ScrollViewer so an inner element does not swallow the wheel.
/// </summary>
public sealed class ParentScrollViewerMouseWheelBehavior : Behavior<UIElement>
{
    protected override void OnAttached()
    {
        base.OnAttached();

        AssociatedObject.PreviewMouseWheel += AssociatedObject_PreviewMouseWheel;
    }

    protected override void OnDetaching()
    {
        base.OnDetaching();

        AssociatedObject.PreviewMouseWheel -= AssociatedObject_PreviewMouseWheel;
    }

    private void AssociatedObject_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
    {
        // The walk starts at the element itself, so an element that is a ScrollViewer scrolls
        // itself.
        DependencyObject parent = AssociatedObject;

        while (parent != null && parent is not ScrollViewer)
        {
            parent = VisualTreeHelper.GetParent(parent);
        }

        // Check if the parent is a ScrollViewer
        if (parent is not ScrollViewer scrollViewer)
        {
            // With no ScrollViewer above, the event is not handled and other elements can still
            // receive it.
            return;
        }

        // One wheel notch (Delta 120) moves 40 units; scrolling down gives a negative Delta and a
        // positive offset change.
        float scrollDelta = -e.Delta / 3f; // Calculate the scroll amount

        // Ensure the new offset is within bounds
        double newVerticalOffset = System.Math.Max(0, System.Math.Min(scrollViewer.VerticalOffset + scrollDelta, scrollViewer.ScrollableHeight));

        // Scroll by the calculated amount
        scrollViewer.ScrollToVerticalOffset(newVerticalOffset);

        // Mark the event as handled to prevent other elements from consuming it
        e.Handled = true;
    }
}
