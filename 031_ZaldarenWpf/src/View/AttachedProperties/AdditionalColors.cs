/*
 * Declares an inheritable attached Brush property named Foreground, so an element can pass a
 * second foreground colour down to its descendants.
 */
using System.Windows;
using System.Windows.Media;

namespace Zaldaren.Wpf.View.AttachedProperties;

public static class AdditionalColors
{
    public static void SetForeground(DependencyObject element, Brush value) => element.SetValue(ForegroundProperty, value);

    public static Brush? GetForeground(DependencyObject element) => (Brush?)element.GetValue(ForegroundProperty);

    /// <summary>
    /// The default is null and the Inherits option makes a value set on an ancestor apply to every
    /// descendant that does not set its own.
    /// </summary>
    public static readonly DependencyProperty ForegroundProperty =
        DependencyProperty.RegisterAttached("Foreground", typeof(Brush), typeof(AdditionalColors),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));
}
