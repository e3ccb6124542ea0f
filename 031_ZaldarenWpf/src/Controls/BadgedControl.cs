/*
 * Carries badge text, badge brushes and badge margin as dependency properties on a content
 * control. The class has no behaviour of its own, so how and where the badge appears is set by
 * whatever style or template reads these values.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Zaldaren.Wpf.Controls
{
    public class BadgedControl : ContentControl
    {
        /// <summary>
        /// No default metadata, so the text is null until set.
        /// </summary>
        public static readonly DependencyProperty BadgeTextProperty = DependencyProperty.Register(
            nameof(BadgeText), typeof(string), typeof(BadgedControl));

        public string BadgeText
        {
            get => (string)GetValue(BadgeTextProperty);
            set => SetValue(BadgeTextProperty, value);
        }

        /// <summary>
        /// Registered without a default, so the brush is null unless a style or caller supplies
        /// one; the same holds for BadgeForeground.
        /// </summary>
        public static readonly DependencyProperty BadgeBackgroundProperty = DependencyProperty.Register(
            nameof(BadgeBackground), typeof(Brush), typeof(BadgedControl));

        public Brush BadgeBackground
        {
            get => (Brush)GetValue(BadgeBackgroundProperty);
            set => SetValue(BadgeBackgroundProperty, value);
        }

        public static readonly DependencyProperty BadgeForegroundProperty = DependencyProperty.Register(
            nameof(BadgeForeground), typeof(Brush), typeof(BadgedControl));

        public Brush BadgeForeground
        {
            get => (Brush)GetValue(BadgeForegroundProperty);
            set => SetValue(BadgeForegroundProperty, value);
        }

        /// <summary>
        /// The default margin (0, -5, -5, 0) has negative top and right values, which let the badge
        /// reach 5 units above and to the right of its layout slot.
        /// </summary>
        public static readonly DependencyProperty BadgeMarginProperty = DependencyProperty.Register(
            nameof(BadgeMargin), typeof(Thickness), typeof(BadgedControl),
            new PropertyMetadata(new Thickness(left: 0, top: -5, right: -5, bottom: 0)));

        public Thickness BadgeMargin
        {
            get => (Thickness)GetValue(BadgeMarginProperty);
            set => SetValue(BadgeMarginProperty, value);
        }
    }
}
