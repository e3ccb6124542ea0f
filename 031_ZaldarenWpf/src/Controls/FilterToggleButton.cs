/*
 * A ToggleButton that adds an icon colour and an icon type as dependency properties, with the icon
 * type defaulting to the Filter icon. It has no logic of its own; a style or template decides how
 * the two values are drawn.
 */
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Zaldaren.Wpf.Icons;

namespace Zaldaren.Wpf.Controls
{
    public class FilterToggleButton : ToggleButton
    {
        /// <summary>
        /// Used as the registered default for IconType, so every instance starts with the Filter
        /// icon.
        /// </summary>
        private static readonly IconType DefaultIconType = IconType.Filter;

        /// <summary>
        /// Registered without a default, so IconColor is null unless a style or caller sets it.
        /// </summary>
        public static readonly DependencyProperty IconColorProperty =
            DependencyProperty.Register(
                nameof(IconColor),
                typeof(Brush),
                typeof(FilterToggleButton));

        public Brush IconColor
        {
            get => (Brush)GetValue(IconColorProperty);
            set => SetValue(IconColorProperty, value);
        }

        public static readonly DependencyProperty IconTypeProperty =
            DependencyProperty.Register(
                    nameof(IconType),
                    typeof(IconType),
                    typeof(FilterToggleButton),
                    new PropertyMetadata(DefaultIconType));


        public IconType IconType
        {
            get => (IconType)GetValue(IconTypeProperty);
            set => SetValue(IconTypeProperty, value);
        }
    }
}
