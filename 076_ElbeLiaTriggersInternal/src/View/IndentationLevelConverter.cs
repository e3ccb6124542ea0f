/*
 * Turns a float indentation level into a left margin of 10 units per level, so 2.5 gives a left
 * thickness of 25 with the other sides zero.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using ElbeLia.Triggers.Internal.ViewModel;
using System;

namespace ElbeLia.Triggers.Internal.View;

sealed class IndentationLevelConverter : IValueConverter
{
	public const int IndentationAmount = 10;

	public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
	{
		return new Thickness(IndentationAmount * (float) value, 0, 0, 0);
	}

	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
	{
		throw new NotSupportedException();
	}
}
