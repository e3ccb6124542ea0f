/*
 * Makes a TextBox select all of its text when it gains focus and drop the selection when it loses
 * focus. It subscribes to both focus events on attach and unsubscribes on detach.
 */
using System.Windows;
using Microsoft.Xaml.Behaviors;
using System.Windows.Controls;

namespace Zaldaren.Wpf.Behaviors
{
    public class SelectAllBehavior : Behavior<TextBox>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.GotFocus += OnGotFocus;
            AssociatedObject.LostFocus += OnLostFocus;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.GotFocus -= OnGotFocus;
            AssociatedObject.LostFocus -= OnLostFocus;
        }

        private void OnGotFocus(object sender, RoutedEventArgs e)
        {
            // The selection change is queued on the dispatcher, so it runs after the current focus
            // event has finished rather than inside its handler.
            AssociatedObject.Dispatcher.BeginInvoke(
                new System.Action(() => AssociatedObject.SelectAll())
            );
        }

        private void OnLostFocus(object sender, RoutedEventArgs e)
        {
            AssociatedObject.Dispatcher.BeginInvoke(
                new System.Action(() => AssociatedObject.SelectionLength = 0)
            );
        }
    }
}
