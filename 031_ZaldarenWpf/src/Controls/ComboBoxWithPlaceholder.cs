/*
 * A ComboBox subclass that only adds dependency properties for placeholder text and colour,
 * validity, drop-down control, selection box margin, fixed drop-down width and text trimming. It
 * has no callbacks or overrides, so each value acts only through a style or template that binds to
 * it. The defaults keep the drop-down enabled and the control valid, with no placeholder text and
 * no trimming.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Zaldaren.Wpf.View;

namespace Zaldaren.Wpf.Controls
{
    /// <summary>
    /// A combo box with placeholder support that can also have the drop down restricted or disabled all together
    /// </summary>
    public class ComboBoxWithPlaceholder : ComboBox
    {
        /// <summary>
        /// Defaults to an empty string, so no placeholder text shows until one is set.
        /// </summary>
        public static readonly DependencyProperty PlaceholderTextProperty = DependencyProperty.Register(
            nameof(PlaceholderText), typeof(string), typeof(ComboBoxWithPlaceholder), new PropertyMetadata(string.Empty));

        public string PlaceholderText
        {
            get => (string)GetValue(PlaceholderTextProperty);
            set => SetValue(PlaceholderTextProperty, value);
        }

        /// <summary>
        /// The grey default brush is created once at registration and shared as the default by
        /// every instance.
        /// </summary>
        public static readonly DependencyProperty PlaceholderTextForegroundProperty = DependencyProperty.Register(
            nameof(PlaceholderTextForeground), typeof(Brush), typeof(ComboBoxWithPlaceholder),
            new PropertyMetadata(new SolidColorBrush((Color)ColorConverter.ConvertFromString("#8F8F8F"))));

        public Brush PlaceholderTextForeground
        {
            get => (Brush)GetValue(PlaceholderTextForegroundProperty);
            set => SetValue(PlaceholderTextForegroundProperty, value);
        }

        /// <summary>
        /// Defaults to true; the control is treated as valid unless set otherwise.
        /// </summary>
        public static readonly DependencyProperty IsValidProperty = DependencyProperty.Register(
            nameof(IsValid), typeof(bool), typeof(ComboBoxWithPlaceholder), new PropertyMetadata(true));

        public bool IsValid
        {
            get => (bool)GetValue(IsValidProperty);
            set => SetValue(IsValidProperty, value);
        }

        /// <summary>
        /// Defaults to true, so the drop-down is allowed unless a caller turns it off.
        /// </summary>
        public static readonly DependencyProperty CanDropDownProperty = DependencyProperty.Register(
            nameof(CanDropDown), typeof(bool), typeof(ComboBoxWithPlaceholder), new PropertyMetadata(true));

        public bool CanDropDown
        {
            get => (bool)GetValue(CanDropDownProperty);
            set => SetValue(CanDropDownProperty, value);
        }

        /// <summary>
        /// The default margin leaves 6 units on the left and 32 on the right of the selection box.
        /// </summary>
        public static readonly DependencyProperty SelectionBoxMarginProperty = DependencyProperty.Register(
            nameof(SelectionBoxMargin), typeof(Thickness), typeof(ComboBoxWithPlaceholder),
            new PropertyMetadata(new Thickness(left: 6, top:0, right: 32, bottom: 0)));

        public Thickness SelectionBoxMargin
        {
            get => (Thickness)GetValue(SelectionBoxMarginProperty);
            set => SetValue(SelectionBoxMarginProperty, value);
        }

        /// <summary>
        /// Defaults to false.
        /// </summary>
        public static readonly DependencyProperty IsDropDownWidthFixedProperty = DependencyProperty.Register(
            nameof(IsDropDownWidthFixed), typeof(bool), typeof(ComboBoxWithPlaceholder), new PropertyMetadata(false));

        public bool IsDropDownWidthFixed
        {
            get => (bool)GetValue(IsDropDownWidthFixedProperty);
            set => SetValue(IsDropDownWidthFixedProperty, value);
        }

        /// <summary>
        /// Defaults to TextTrimming.None, so text is not cut off with an ellipsis.
        /// </summary>
        public static readonly DependencyProperty TextTrimmingProperty = DependencyProperty.Register(
            nameof(TextTrimming), typeof(TextTrimming), typeof(ComboBoxWithPlaceholder), new PropertyMetadata(TextTrimming.None));

        public TextTrimming TextTrimming
        {
            get => (TextTrimming) GetValue(TextTrimmingProperty);
            set => SetValue(TextTrimmingProperty, value);
        }
    }
}
