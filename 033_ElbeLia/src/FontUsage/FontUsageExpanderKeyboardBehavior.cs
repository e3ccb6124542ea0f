/*
 * Attached property that, when set to true on a ToggleButton, lets Left uncheck it and Right check
 * it from a preview key handler. Setting it back to false detaches the handler, and elements that
 * are not toggle buttons are ignored.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace ElbeLia.FontUsage;

internal static class FontUsageExpanderKeyboardBehavior
{
    public static readonly DependencyProperty IsEnabledProperty =
        DependencyProperty.RegisterAttached(
            "IsEnabled",
            typeof(bool),
            typeof(FontUsageExpanderKeyboardBehavior),
            new PropertyMetadata(false, OnIsEnabledChanged));

    public static bool GetIsEnabled(DependencyObject element)
    {
        return (bool)element.GetValue(IsEnabledProperty);
    }

    public static void SetIsEnabled(DependencyObject element, bool value)
    {
        element.SetValue(IsEnabledProperty, value);
    }

    private static void OnIsEnabledChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
    {
        if (dependencyObject is not ToggleButton toggleButton)
        {
            return;
        }

        // WPF runs this callback only when the value actually changes, so setting true twice does
        // not attach a second handler.
        if ((bool)e.NewValue)
        {
            toggleButton.PreviewKeyDown += OnPreviewKeyDown;
        }
        else
        {
            toggleButton.PreviewKeyDown -= OnPreviewKeyDown;
        }
    }

    private static void OnPreviewKeyDown(object sender, KeyEventArgs e)
    {
        if (sender is not ToggleButton toggleButton)
        {
            return;
        }

        switch (e.Key)
        {
            case Key.Left:
                // Left acts only on a checked button. An unchecked or indeterminate (null) button
                // leaves the key unhandled, so it keeps its normal behaviour.
                if (toggleButton.IsChecked == true)
                {
                    toggleButton.IsChecked = false;
                    e.Handled = true;
                }

                break;
            case Key.Right:
                // Right checks both unchecked and indeterminate buttons. Handled is set only when
                // the state changes, so an already-checked button lets the key pass on.
                if (toggleButton.IsChecked != true)
                {
                    toggleButton.IsChecked = true;
                    e.Handled = true;
                }

                break;
        }
    }
}
