/*
 * Text box with two placeholder dependency properties: the text, null by default, and the brush,
 * which defaults to the system gray text brush. The class draws nothing itself, so a template has
 * to bind to these values.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ElbeLia.TeamMedia
{
    public class TextBoxWithPlaceholderText : TextBox
    {
        public static readonly DependencyProperty PlaceholderTextProperty = DependencyProperty.Register("PlaceholderText", typeof(string), typeof(TextBoxWithPlaceholderText), new PropertyMetadata());
        public static readonly DependencyProperty PlaceholderForegroundProperty = DependencyProperty.Register("PlaceholderForeground", typeof(Brush), typeof(TextBoxWithPlaceholderText), new PropertyMetadata(SystemColors.GrayTextBrush));

        /// <summary>
        /// The wrappers only call GetValue and SetValue, because WPF bindings and XAML write the
        /// dependency property directly and would skip any extra logic here.
        /// </summary>
        public string PlaceholderText
        {
            get => (string)GetValue(PlaceholderTextProperty);
            set => SetValue(PlaceholderTextProperty, value);
        }

        public Brush PlaceholderForeground
        {
            get => (Brush)GetValue(PlaceholderForegroundProperty);
            set => SetValue(PlaceholderForegroundProperty, value);
        }
    }
}
