/*
 * One-way WPF converter that turns an open state into a button ClickMode.
 */
using Zaldaren.Wpf.Converters;
using System.Windows.Controls;
using System.Windows.Data;
using System;

namespace Zaldaren.Design.Localization.Converters;

public sealed class DropDownToClickModeConverter : MarkupExtensionConverter, IValueConverter
{
	public object? Convert(object? value, Type? targetType, object? parameter, System.Globalization.CultureInfo? culture)
	{
		// Null converts to false and gives Release, while true gives Press.
		bool isOpen = System.Convert.ToBoolean(value);

		return isOpen ? ClickMode.Press : ClickMode.Release;
	}

	public object? ConvertBack(object? value, Type? targetType, object? parameter, System.Globalization.CultureInfo? culture)
	{
		// Only one-way bindings are supported.
		throw new NotSupportedException();
	}
}
