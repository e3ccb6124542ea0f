/*
 * One-way binding converter that turns a non-blank font family name into a FontFamily. Null,
 * non-string or whitespace-only values give null, and converting back throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace Zaldaren.Wpf;

public sealed class FontFamilyConverter
	: IValueConverter
{
	public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
	{
		if (value is not string family || string.IsNullOrWhiteSpace(family))
		{
			return null;
		}

		return new FontFamily(family);
	}

	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotImplementedException();
}
