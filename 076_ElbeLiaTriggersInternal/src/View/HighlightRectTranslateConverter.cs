/*
 * Turns a float level into a negative offset of ten units per level minus 25, so 2 gives -45; the
 * value must be a boxed float.
 */
using System.Globalization;
using System.Windows.Data;
using System;

namespace ElbeLia.Triggers.Internal.View;

internal sealed class HighlightRectTranslateConverter : IValueConverter
{
	public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
	{
		return ((float) value * 10 * -1) - 25;
	}

	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
	{
		throw new NotSupportedException();
	}
}
