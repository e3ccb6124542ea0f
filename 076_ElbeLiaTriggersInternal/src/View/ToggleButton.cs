/*
 * Defines an attached boolean WrapText property that XAML can set on any element, registered under
 * this class rather than the WPF ToggleButton control.
 */
using System.Windows;
using System.Windows.Controls.Primitives;

namespace ElbeLia.Triggers.Internal.View
{
    internal static class ToggleButton
    {
        /// <summary>
        /// Defaults to true, so an element that never sets it reads as wrapping.
        /// </summary>
        public static readonly DependencyProperty WrapTextProperty = DependencyProperty.RegisterAttached("WrapText", typeof(bool), typeof(ToggleButton), new PropertyMetadata(true));

        public static void SetWrapText(DependencyObject element, bool value)
        {
            element.SetValue(WrapTextProperty, value);
        }

        public static bool GetWrapText(DependencyObject element)
        {
            return (bool)element.GetValue(WrapTextProperty);
        }
    }
}
