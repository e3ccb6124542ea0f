using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Zaldaren.Wpf.Converters
{
    /// <summary>
    /// Shows an element while a value is false: true gives Collapsed, anything else Visible.
    /// </summary>
    public sealed class InverseBooleanToVisibilityConverter : MarkupExtensionConverter, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is true ? Visibility.Collapsed : Visibility.Visible;

        /// <summary>
        /// One-way only.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            throw new NotSupportedException();
    }
}
