/*
 * Widens a default width by 15 when the UI thread's culture is German (Germany), so 100 becomes
 * 115; in that case the value must be a boxed int, and other cultures get it unchanged.
 */
using System.Globalization;
using System.Windows.Data;
using System.Threading;
using Zaldaren;
using Zaldaren.Configuration;
using System;

namespace ElbeLia.Triggers.Internal.View;

sealed class DefaultWidthConverter : IValueConverter
{
	public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
	{
		return Thread.CurrentThread.CurrentUICulture.Equals(SupportedCultures.GermanGermany) 
			? (int)value + 15
			: value;
	}

	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
	{
		throw new NotSupportedException();
	}
}
