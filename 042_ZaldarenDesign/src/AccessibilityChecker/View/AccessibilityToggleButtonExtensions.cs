/*
 * Defines an attached bool property, IsHeaderSelected, that XAML can set on any element and that
 * is read and written through the usual static Get and Set accessors.
 */
using System.Windows;

namespace Zaldaren.Design.AccessibilityChecker.View;

internal static class AccessibilityToggleButtonExtensions
{
    /// <summary>
    /// Registered without metadata, so it defaults to false.
    /// </summary>
    public static readonly DependencyProperty IsHeaderSelectedProperty =
        DependencyProperty.RegisterAttached(
            "IsHeaderSelected",
            typeof(bool),
            typeof(AccessibilityToggleButtonExtensions)
        );

    public static bool GetIsHeaderSelected(DependencyObject obj)
    {
        return (bool)obj.GetValue(IsHeaderSelectedProperty);
    }

    public static void SetIsHeaderSelected(DependencyObject obj, bool value)
    {
        obj.SetValue(IsHeaderSelectedProperty, value);
    }
}
