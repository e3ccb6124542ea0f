/*
 * Attached properties for buttons: a maximize/restore toggle, a dialog result and a corner radius.
 * The first two hook the button's Click event from their change callbacks. Their click handlers
 * then find the hosting Window and change its WindowState or its DialogResult. CornerRadius has no
 * callback, so setting it only stores a value for templates to read.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Zaldaren.Wpf.View.AttachedProperties
{
    public static class Button
    {
        public static readonly DependencyProperty IsMaximizeRestoreProperty =
            DependencyProperty.RegisterAttached("IsMaximizeRestore", typeof(bool), typeof(Button),
                new PropertyMetadata(false, new PropertyChangedCallback(IsMaximizeRestoreChanged)));

        /// <summary>
        /// The default is null, so the callback does not run until a value is first set, and a
        /// button without the property never gets the click handler.
        /// </summary>
        public static readonly DependencyProperty DialogResultProperty =
            DependencyProperty.RegisterAttached("DialogResult", typeof(bool?), typeof(Button),
                new UIPropertyMetadata(null, PropertyChangedCallback));

        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.RegisterAttached("CornerRadius", typeof(CornerRadius), typeof(Button),
                new UIPropertyMetadata(default(CornerRadius)));

        public static bool GetIsMaximizeRestore(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsMaximizeRestoreProperty);
        }

        public static void SetIsMaximizeRestore(DependencyObject obj, bool value)
        {
            obj.SetValue(IsMaximizeRestoreProperty, value);
        }

        public static bool GetDialogResult(System.Windows.Controls.Button button)
        {
            // An unset value is null and reads as false.
            return (bool?)button.GetValue(DialogResultProperty) ?? false;
        }

        public static void SetDialogResult(System.Windows.Controls.Button button, bool value)
        {
            button.SetValue(DialogResultProperty, value);
        }

        public static CornerRadius GetCornerRadius(DependencyObject element)
        {
            return (CornerRadius)element.GetValue(CornerRadiusProperty);
        }

        public static void SetCornerRadius(DependencyObject element, CornerRadius value)
        {
            element.SetValue(CornerRadiusProperty, value);
        }

        private static void IsMaximizeRestoreChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Anything that is not a Button, or a value that is not a bool, is ignored without
            // error.
            if (!(d is System.Windows.Controls.Button button) || !(e.NewValue is bool switchedOn)) return;

            if (switchedOn)
            {
                button.Click += MaximizeRestoreClicked;
            }
            else
            {
                button.Click -= MaximizeRestoreClicked;
            }
        }

        private static void MaximizeRestoreClicked(object sender, RoutedEventArgs e)
        {
            if (!(sender is DependencyObject senderButton)) return;

            var window = System.Windows.Window.GetWindow(senderButton);
            // If the button is not inside a Window, nothing happens and the click is left
            // unhandled.
            if (window is null) return;

            // Marking the click handled stops handlers further up the route from seeing it, unless
            // they listen for handled events.
            e.Handled = true;
            // Maximized becomes Normal, and both Normal and Minimized become Maximized.
            window.WindowState = window.WindowState is WindowState.Maximized
                ? WindowState.Normal
                : WindowState.Maximized;
        }

        /// <summary>
        /// Throws InvalidOperationException when the target is not a Button.
        /// </summary>
        private static void PropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            if (!(dependencyObject is System.Windows.Controls.Button button))
            {
                throw new InvalidOperationException("AttachedProperties.Button can only be attached to Button instances");
            }

            // When the DialogResult is attached, set the parent Window's DialogResult on click
            if (args.Property.Equals(DialogResultProperty))
            {
                // Removing before adding keeps exactly one subscription however often the value
                // changes, because removing a delegate that is not subscribed does nothing.
                button.Click -= DialogResultClicked;
                button.Click += DialogResultClicked;
            }
        }

        private static void DialogResultClicked(object sender, RoutedEventArgs e)
        {
            if (!(sender is System.Windows.Controls.Button button)) return;

            var parentWindow = System.Windows.Window.GetWindow(button);
            if (parentWindow is null) return; // Button isn't in Window; can't set DialogResult

            var dialogResult = GetDialogResult(button);

            if (!parentWindow.IsVisible) return; // Can't set DR before the Window has been displayed
            try
            {
                // On a window opened with ShowDialog this closes it. The catch also absorbs the
                // InvalidOperationException that WPF throws when the window was not shown as a
                // dialog.
                parentWindow.DialogResult = dialogResult;
            }
            catch (InvalidOperationException )
            {
                // DialogResult can't be set after the Window has been closed
            }
        }
    }
}
