/*
 * Declares an attached Image drawing that XAML can set on elements, read back through GetImage and
 * SetImage.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls.Primitives;

namespace Zaldaren.Design.ErrorList.AttachedProperties;

public sealed class FilterButton : DependencyObject
{
    public static readonly DependencyProperty ImageProperty =
        DependencyProperty.RegisterAttached("Image", typeof(DrawingImage), typeof(ToggleButton), new PropertyMetadata(null));

    public static DrawingImage? GetImage(DependencyObject obj) => (DrawingImage?)obj.GetValue(ImageProperty);

    public static void SetImage(DependencyObject obj, DrawingImage value) => obj.SetValue(ImageProperty, value);
}
