using System.Windows;
using System.Windows.Controls;

namespace Zaldaren.Wpf.Icons
{
    /// <summary>
    /// One of the named icons (Type), drawn in the control's Foreground at the control's size; the
    /// glyph of each type comes from the Icon style of the theme.
    /// </summary>
    public class Icon : Control
    {
        public static readonly DependencyProperty TypeProperty = DependencyProperty.Register(
            nameof(Type), typeof(IconType), typeof(Icon), new FrameworkPropertyMetadata(default(IconType), FrameworkPropertyMetadataOptions.AffectsRender));

        static Icon()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Icon), new FrameworkPropertyMetadata(typeof(Icon)));
        }

        public IconType Type
        {
            get => (IconType)GetValue(TypeProperty);
            set => SetValue(TypeProperty, value);
        }
    }
}
