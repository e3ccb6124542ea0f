/*
 * Shows an element only for a positive integer. The value's text is parsed, so 3 or "3" gives
 * Visible, while 0, -1, null or unparsable text collapse the element.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Zaldaren.Wpf;

public sealed class IntegerToVisibilityConverter
	: IValueConverter
{
	public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
	{
		if (value == null || !int.TryParse(value.ToString(), out var i32num))
		{
			return Visibility.Collapsed;
		}

		return i32num > 0 ? Visibility.Visible : Visibility.Collapsed;
	}

	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
}
