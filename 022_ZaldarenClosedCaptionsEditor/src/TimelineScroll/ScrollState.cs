using System.Windows;
using System.Windows.Input;

namespace Zaldaren.ClosedCaptionsEditor.TimelineScroll;

/// <summary>
/// The auto-scroll state read from the mouse over an element: scrolling left while the pointer is
/// left of it, right while it is right of it.
/// </summary>
internal sealed class ScrollState : IScrollState
{
    private readonly FrameworkElement element;

    public ScrollState(FrameworkElement element) => this.element = element;

    public ScrollDirection ScrollDirection
    {
        get
        {
            var x = Mouse.GetPosition(element).X;
            if (x < 0)
                return ScrollDirection.Left;
            return x > element.ActualWidth ? ScrollDirection.Right : ScrollDirection.None;
        }
    }

    public bool IsLeftButtonDown => Mouse.LeftButton == MouseButtonState.Pressed;
}
