/*
 * Lets a bool set on an element move keyboard focus. The work happens in a coerce callback rather
 * than a change callback.
 */
using System.Windows;
using System.Windows.Input;

namespace Zaldaren.Wpf.View.AttachedProperties
{
    public static class FocusExtension
    {
        public static readonly DependencyProperty IsFocusedProperty =
            DependencyProperty.RegisterAttached("IsFocused", typeof(bool), typeof(FocusExtension),
                new UIPropertyMetadata(false, null, OnCoerceValue));

        public static bool GetIsFocused(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsFocusedProperty);
        }

        public static void SetIsFocused(DependencyObject obj, bool value)
        {
            obj.SetValue(IsFocusedProperty, value);
        }

        /// <summary>
        /// True focuses the element. False clears keyboard focus only if this element holds it. The
        /// value is returned unchanged, and a target that is not a UIElement makes the cast throw.
        /// </summary>
        private static object OnCoerceValue(DependencyObject d, object baseValue)
        {
            if ((bool)baseValue)
            {
                ((UIElement)d).Focus();
            }
            else if (((UIElement)d).IsFocused)
            {
                Keyboard.ClearFocus();
            }

            return (bool)baseValue;
        }
    }
}
