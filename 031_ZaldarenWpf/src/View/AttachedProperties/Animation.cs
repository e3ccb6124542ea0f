/*
 * Turns an attached Visibility value into bubbling Start and Stop routed events, so that event
 * triggers on the element or its ancestors can begin or end an animation when the value changes.
 */
using System.Windows;

namespace Zaldaren.Wpf.View.AttachedProperties
{
    public static class Animation
    {
        public static readonly RoutedEvent StartEvent = EventManager.RegisterRoutedEvent("Start",
            RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Animation));

        public static readonly RoutedEvent StopEvent = EventManager.RegisterRoutedEvent("Stop",
            RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Animation));

        public static readonly DependencyProperty VisibilityProperty =
            DependencyProperty.RegisterAttached("Visibility", typeof(Visibility), typeof(Animation),
                new UIPropertyMetadata(Visibility.Hidden, VisibilityChanged));

        public static void SetVisibility(DependencyObject source, Visibility value)
        {
            source.SetValue(VisibilityProperty, value);
        }

        public static Visibility GetVisibility(DependencyObject source)
        {
            return (Visibility)source.GetValue(VisibilityProperty);
        }

        /// <summary>
        /// Visible raises Start, and Hidden and Collapsed both raise Stop. The default is Hidden,
        /// so the callback runs only on a real change, and an element that never leaves Hidden
        /// raises nothing.
        /// </summary>
        private static void VisibilityChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs eventArgs)
        {
            RaiseEvent(dependencyObject, (Visibility)eventArgs.NewValue == Visibility.Visible ? StartEvent : StopEvent);
        }

        private static void RaiseEvent(DependencyObject target, RoutedEvent eventToRaise)
        {
            // The target must be a UIElement, because any other DependencyObject makes the cast
            // throw InvalidCastException.
            var routedEventArgs = new RoutedEventArgs { RoutedEvent = eventToRaise };
            ((UIElement)target).RaiseEvent(routedEventArgs);
        }
    }
}
