/*
 * Stores a LabelText string on any element. It is null by default and has no change callback, and
 * the static accessors take the target element.
 */
using System.Windows;

namespace Zaldaren.Wpf.View.AttachedProperties
{
    public sealed class Label : DependencyObject
    {
        public static readonly DependencyProperty LabelTextProperty =
            DependencyProperty.RegisterAttached("LabelText", typeof(string), typeof(Label),
                new PropertyMetadata(null));

        public static string GetLabelText(DependencyObject obj)
        {
            return (string)obj.GetValue(LabelTextProperty);
        }

        public static void SetLabelText(DependencyObject obj, string value)
        {
            obj.SetValue(LabelTextProperty, value);
        }
    }
}
