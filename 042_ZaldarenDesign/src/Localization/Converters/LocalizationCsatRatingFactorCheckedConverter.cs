using System.Windows;
using System.Windows.Data;
using System;

namespace Zaldaren.Design.Localization.Converters;

/// <summary>
/// Converts an <see cref="Enum"/> to a boolean indicating whether it has a certain flag set.
/// </summary>
[ValueConversion(typeof(Enum), typeof(bool))]
public sealed class LocalizationCsatRatingFactorCheckedConverter : IValueConverter
{
	public object Convert(object? value, Type? targetType, object? parameter, System.Globalization.CultureInfo? culture)
		=> (value, parameter) switch
		{
		(Enum e, Enum flag) => e.HasFlag(flag),
			_ => DependencyProperty.UnsetValue,
		};

	/// <summary>
	/// Unchecking never writes a value back; flag changes must be handled elsewhere.
	/// </summary>
	public object ConvertBack(object? value, Type? targetType, object? parameter, System.Globalization.CultureInfo? culture)
		=> System.Windows.Data.Binding.DoNothing;
}
